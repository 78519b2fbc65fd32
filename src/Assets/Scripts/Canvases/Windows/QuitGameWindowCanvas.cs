/*
 * Quit confirmation window: OK asks LevelManager to quit, and Cancel destroys only this window.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitGameWindowCanvas : MonoBehaviour
{
    void Start()
    {
        Text description = transform.Find("GenericWindow/Description").GetComponent<Text>();
        description.text = TextManager.GetQuitGameDescription();
    }

    public void OkButton()
    {
        LevelManager.Instance.QuitRequest();
    }

    public void CancelButton()
    {
        Destroy(gameObject);
    }
}
