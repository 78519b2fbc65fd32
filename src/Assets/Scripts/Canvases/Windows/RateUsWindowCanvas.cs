/*
 * Rate-us prompt. Rate and Cancel both set RateUsDisplayed before closing, but Later only closes
 * and leaves the flag unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsWindowCanvas : MonoBehaviour
{
    void Start()
    {
        Text description = transform.Find("GenericWindow/Description").GetComponent<Text>();
        description.text = TextManager.RateUs();
        Utils.PlayEffectAudioSource(GetComponent<AudioSource>());
    }

    public void RateUsButton()
    {
        OptionsService.RateUsDisplayed = true;
        Utils.OpenStoreURL();
        Destroy(gameObject);
    }

    public void Cancel()
    {
        OptionsService.RateUsDisplayed = true;
        Destroy(gameObject);
    }

    public void Later()
    {
        Destroy(gameObject);
    }
}
