/*
 * Holds a title, a description and an audio clip type for a start-of-day window. The values are
 * fixed in the constructor and exposed only through read-only properties, while the serialized
 * fields let Unity store them.
 */
using Localization;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class StartDayWindowData
{
    [SerializeField]
    private string title;

    [SerializeField]
    private string description;

    [SerializeField]
    private WindowAudioType clipType;

    public StartDayWindowData(string title, string description, WindowAudioType clip)
    {
        this.title = title;
        this.description = description;
        this.clipType = clip;
    }

    public string Title
    {
        get
        {
            return title;
        }
    }

    public string Description
    {
        get
        {
            return description;
        }
    }

    public WindowAudioType ClipType
    {
        get
        {
            return clipType;
        }
    }
}
