/*
 * Enlarges a camera's orthographic size on windows narrower than targetWidth:targetHeight, so the
 * full target width stays visible.
 */
using UnityEngine;

public class ForceLetterboxing : MonoBehaviour
{
    public float targetWidth;
    public float targetHeight;

    // Use this for initialization
    void Start()
    {
        float targetAspect = targetWidth / targetHeight;
        float windowAspect = (float)Screen.width / (float)Screen.height;
        float scaleHeight = windowAspect / targetAspect;

        Camera camera = GetComponent<Camera>();

        // Example: a 16:9 target on a 4:3 window gives 0.75, so the size is divided by 0.75; wider
        // windows keep their size.
        if (scaleHeight < 1.0f)
        {
            camera.orthographicSize = camera.orthographicSize / scaleHeight;
        }
    }
}
