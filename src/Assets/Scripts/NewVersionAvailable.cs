/*
 * Shows or hides an update notice to match the remote config's update flag, checked every frame.
 * The coroutine waits until the flag differs from the tracked visibility, then flips it. Flipping
 * sets the text alpha to 1 or 0 and toggles the child button's interactability. The loop then
 * waits for the next change.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NewVersionAvailable : MonoBehaviour
{
    /// <summary>
    /// Starts false, so a flag that is already true makes the notice visible on the first check.
    /// </summary>
    private bool currentVisibility;

    private const float INVISIBLE_ALPHA = 0f;
    private const float VISIBLE_ALPHA = 1f;

    void Start()
    {
        StartCoroutine(CheckIfNewVersionAvailable());
    }

    void OnDestroy()
    {
        StopCoroutine(CheckIfNewVersionAvailable());
    }

    private IEnumerator CheckIfNewVersionAvailable()
    {
        while (true)
        {
            yield return new WaitUntil(() => currentVisibility != RemoteConfigManager.Instance.IsUpdateAvailable);
            SwitchVisibility();
        }
    }

    void SwitchVisibility()
    {
        currentVisibility = !currentVisibility;
        Color c = gameObject.GetComponent<Text>().color;
        c.a = (currentVisibility) ? VISIBLE_ALPHA : INVISIBLE_ALPHA;
        gameObject.GetComponent<Text>().color = c;
        gameObject.GetComponentInChildren<Button>().interactable = currentVisibility;
    }

    /// <summary>
    /// Opening the store link is skipped on the Windows 64 platform or build target.
    /// </summary>
    public void OpenStoreURL()
    {
        if (Utils.IsWindows64PlatformOrTarget() == false)
        {
            Utils.OpenStoreURL();
        }
    }
}
