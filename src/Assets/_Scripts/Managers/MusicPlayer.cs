/*
 * Keeps one AudioSource on a persistent singleton. Its volume is read from OptionsService at Awake
 * and again on each call to UpdateMusicVolume.
 */
using UnityEngine;

/// <summary>
/// Background music, kept across the scenes.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    private static MusicPlayer instance;
    private AudioSource music;

    public static MusicPlayer Instance { get { return instance; } }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        instance = this;

        this.music = GetComponent<AudioSource>();
        this.UpdateMusicVolume();
    }

    public void UpdateMusicVolume()
    {
        this.music.volume = OptionsService.MusicVolume;
    }
}
