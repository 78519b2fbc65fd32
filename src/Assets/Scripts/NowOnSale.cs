/*
 * Fades a sale label in or out to match the remote config's premium-on-sale flag. The coroutine
 * waits until the flag differs from the tracked visibility, then flips it by setting the text
 * alpha to 1 or 0, and loops.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NowOnSale : MonoBehaviour
{
    /// <summary>
    /// Starts false, so a flag that is already true shows the label on the first check.
    /// </summary>
    private bool currentVisibility;

    private const float INVISIBLE_ALPHA = 0f;
    private const float VISIBLE_ALPHA = 1f;

    void Start()
    {
        StartCoroutine(CheckIfPremiumIsOnSale());
    }

    void OnDestroy()
    {
        StopCoroutine(CheckIfPremiumIsOnSale());
    }

    private IEnumerator CheckIfPremiumIsOnSale()
    {
        while (true)
        {
            yield return new WaitUntil(() => currentVisibility != RemoteConfigManager.Instance.IsPremiumOnSale);
            SwitchVisibility();
        }
    }

    void SwitchVisibility()
    {
        currentVisibility = !currentVisibility;
        Color c = gameObject.GetComponent<Text>().color;
        c.a = (currentVisibility) ? VISIBLE_ALPHA : INVISIBLE_ALPHA;
        gameObject.GetComponent<Text>().color = c;
    }
}
