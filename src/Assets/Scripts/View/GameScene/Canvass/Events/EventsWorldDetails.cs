/*
 * Fills up to EVENTS_PER_PAGE child slots, named Event0 and onward, with the title and description
 * of the game's direct events for a given page and face. When the list is empty, it writes a
 * no-events message into the first slot only.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Event world details canvas.
/// </summary>
public class EventsWorldDetails : MonoBehaviour
{
    #region Constants
    public static int EVENTS_PER_PAGE = 3;
    #endregion

    #region Methods
    /// <summary>
    /// Initializes the events world details.
    /// </summary>
    /// <param name="page">Page.</param>
    /// <param name="face">Face. 1 if 1st, 2 if 2nd.</param>
    public void Initialize(int page, int face)
    {
        var directEvents = GameManager.Instance.Game.DirectEventList;
        if (directEvents.Count == 0)
        {
            this.transform.Find("Event0/Description").GetComponent<Text>().text = TextManager.NoOngoingEvents();
        }
        else
        {
            // Start index for the page: page 2 face 1 gives 2*3*1-3 = 3, page 2 face 2 gives 6,
            // and page 3 face 1 gives 9. On page 1 nothing is subtracted, so the index is 0.
            int eventIndex = (2 * EVENTS_PER_PAGE * (page - 1) - ((face == 1 && page > 1) ? EVENTS_PER_PAGE : 0));
            int events_per_page;
            // The last slice may be short: with 7 events and a start index of 6, only 1 slot is
            // filled. A start index at or past the end gives a count of zero or less, and the loop
            // draws nothing.
            if (eventIndex + EVENTS_PER_PAGE > directEvents.Count)
            {                
                events_per_page = directEvents.Count - eventIndex;
            }
            else
            {
                events_per_page = EVENTS_PER_PAGE;
            }

            for (int i = 0; i < events_per_page; ++i)
            {
                var eventObject = this.transform.Find("Event" + i).gameObject;
                var directEvent = directEvents.ElementAt(eventIndex + i);
                eventObject.transform.Find("Title").GetComponent<Text>().text = TextManager.OngoingEventTitle(directEvent);
                eventObject.transform.Find("Description").GetComponent<Text>().text = TextManager.OngoingEventDescription(directEvent);
            }
        }
    }
    #endregion
}
