/*
 * Language picker: each button sets the chosen language on LocalizationService and stores it in
 * the options, then VReset shows only the marker object tied to the current language. The six
 * serialized markers are gathered into vList in Start, which must happen before VReset, or the
 * loop has nothing to toggle.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using Localization;

public class LocalizationCanvas : MonoBehaviour
{
    [SerializeField] GameObject
        enV,
        itV,
        esV,
        geV,
        frV,
        ptV;
    
    List<GameObject> vList = new List<GameObject>();

    void Start()
    {
        vList.Add(enV);
        vList.Add(itV);
        vList.Add(esV);
        vList.Add(geV);
        vList.Add(frV);
        vList.Add(ptV);
        VReset();
    }

    public void EnButton()
    {
        LangButton(SystemLanguage.English);
    }
    public void ItButton()
    {
        LangButton(SystemLanguage.Italian);
    }
    public void EsButton()
    {
        LangButton(SystemLanguage.Spanish);
    }
    public void GeButton()
    {
        LangButton(SystemLanguage.German);
    }
    public void FrButton()
    {
        LangButton(SystemLanguage.French);
    }
    public void PtButton()
    {
        LangButton(SystemLanguage.Portuguese);
    }

    /// <summary>
    /// The language name string, for example "Italian" from SystemLanguage.Italian, is both the
    /// live localization and the persisted id, so GetVFromLang must compare against the same
    /// ToString form.
    /// </summary>
    private void LangButton(SystemLanguage language)
    {
        LocalizationService.Instance.Localization = language.ToString();
        OptionsService.LocalizationId = language.ToString();
        VReset();
    }
    
    GameObject GetVFromLang(string language)
    {
        if (language == SystemLanguage.English.ToString())
            return enV;
        if (language == SystemLanguage.Italian.ToString())
            return itV;
        if (language == SystemLanguage.Spanish.ToString())
            return esV;
        if (language == SystemLanguage.German.ToString())
            return geV;
        if (language == SystemLanguage.French.ToString())
            return frV;
        if (language == SystemLanguage.Portuguese.ToString())
            return ptV;
        // A language outside the six returns null. VReset then matches no entry and hides every
        // marker.
        return null;
    }

    /// <summary>
    /// Exactly one marker is active afterwards when the current language is one of the six;
    /// otherwise none is.
    /// </summary>
    void VReset()
    {
        var currentV = GetVFromLang(LocalizationService.Instance.Localization.ToString());
        foreach (var v in vList)
        {
            if (v != currentV)
            {
                v.SetActive(false);
            }
            else
            {
                v.SetActive(true);
            }
        }
    }

    public void XButton()
    {
        LevelManager.Instance.LoadMainMenu(false);
    }

}
