/*
 * At the start of a day, generates an optional journal event and an optional window event and
 * records both in the game statistics. It then builds the data for a start-day window describing
 * the window event.
 */
using UnityEngine;

public class DirectEventManager : MonoBehaviour
{
    public AudioClip positiveEventAudio;
    public AudioClip negativeEventAudio;

    private DirectEvent windowEvent;
    private DirectEvent journalEvent;

    // STATIC REFERENCE SECTION
    private static DirectEventManager instance;
    /// <summary>
    /// Unlike the other managers here, Awake simply overwrites this with the latest instance.
    /// </summary>
    public static DirectEventManager Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    public StartDayWindowData Initialize()
    {
        journalEvent = DirectEventService.GenerateJournalDirectEvent();
        if (journalEvent != null)
        {
            // Only the journal event is stored in the game's DirectEventList; the window event is
            // only counted and shown.
            GameManager.Instance.Game.DirectEventList.Add(journalEvent);
            // The first argument is false for the journal event and true for the window event
            // below.
            GameManager.Instance.Game.GameStats.IncrementEvents(false, journalEvent.Positive);
        }

        windowEvent = DirectEventService.GenerateWindowDirectEvent();
        if (windowEvent != null)
        {
            GameManager.Instance.Game.GameStats.IncrementEvents(true, windowEvent.Positive);
            string effect = DirectEventService.ResolveEventEffect(windowEvent.Effect, windowEvent.ValueMax);
            return new StartDayWindowData(TextManager.DirectEventTitle(windowEvent), TextManager.GenerateEventAdDescription(windowEvent, effect), windowEvent.Positive ? WindowAudioType.POSITIVE : WindowAudioType.NEGATIVE);
        }
        // Null means there is no window to show, even if a journal event was generated.
        return null;
    }

    public DirectEvent JournalEvent
    {
        get
        {
            return journalEvent;
        }
    }
}
