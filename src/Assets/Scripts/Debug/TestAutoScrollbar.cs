using UnityEngine;

public class TestAutoScrollbar : MonoBehaviour
{
    private static float SCROLL_VELOCITY = 0.5f;
    // Use this for initialization
    private void Start()
    {
        GetComponent<UnityEngine.UI.Scrollbar>().value = 1;
    }

    // Update is called once per frame
    private void Update()
    {
        // At 0.5 per second, starting from 1, the bar reaches 0 in about two seconds and then
        // stops moving.
        if (GetComponent<UnityEngine.UI.Scrollbar>().value > 0)
        {
            GetComponent<UnityEngine.UI.Scrollbar>().value -= SCROLL_VELOCITY * Time.deltaTime;
        }
    }
}
