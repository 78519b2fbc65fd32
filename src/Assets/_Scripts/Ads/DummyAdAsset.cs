/*
 * Ad entry for an article: Initialize keeps the article and shows its title, and AdButton plays
 * the click sound and opens the dummy ad window, handing it this game object, from which the
 * window can reach the DummyAd getter.
 */
using UnityEngine;
using UnityEngine.UI;

public class DummyAdAsset : MonoBehaviour
{
    [SerializeField]
    private GameObject dummyAdWindowPrefab;

    private Article dummyAd;
    private AudioSource sfx;

    private bool buttonPressed = false;

    private void Start()
    {
        sfx = GetComponent<AudioSource>();
    }

    public void Initialize(Article article)
    {
        dummyAd = article;
        transform.Find("Title").GetComponent<Text>().text = TextManager.DummyAdTitle(article);
    }

    /// <summary>
    /// Pops up ad window
    /// </summary>
    public void AdButton()
    {
        if (!buttonPressed)
        {
            buttonPressed = true;
            Utils.PlayEffectAudioSource(sfx);
            GameObject dummyAdWindow = Instantiate(dummyAdWindowPrefab);
            // The window receives the game object rather than the article itself.
            dummyAdWindow.GetComponent<DummyAdWindowCanvas>().Initialize(gameObject);
            buttonPressed = false;
        }
    }

    #region Getters
    public Article DummyAd
    {
        get
        {
            return dummyAd;
        }
    }
    #endregion
}
