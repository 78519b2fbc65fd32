/*
 * Resets the target transform's scale to one and destroys its own game object when Reset runs.
 */
using UnityEngine;

public class ScaleBumper : MonoBehaviour {

    public float bumpingSpeed;
    public Transform transformObject;
    public bool goBump;
    float bumpChange;

    void Reset()
    {
        this.transformObject.localScale = new Vector3(1, 1, 1);
        Destroy(this.gameObject);
    }

}
