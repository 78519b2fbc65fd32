using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the in-game day of the week and the week number. The labels are rewritten only when the
/// game day changes.
/// </summary>
public class CurrentDate : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// The day string.
    /// </summary>
    private Text dayString;

    /// <summary>
    /// The week string.
    /// </summary>
    private Text weekString;

    /// <summary>
    /// The old day.
    /// </summary>
    public int oldDay = -1;
    #endregion

    #region Methods
    /// <summary>
    /// Using this for initialization.
    /// </summary>
    private void Start()
    {
        // These child names must match the prefab hierarchy, or GetComponent throws here.
        this.dayString = this.transform.Find("CalendarDayValue").GetComponent<Text>();
        this.weekString = this.transform.Find("CalendarWeekValue").GetComponent<Text>();
        this.StartCoroutine(this.UpdateDate());
    }

    /// <summary>
    /// Method called when script is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        this.StopCoroutine(this.UpdateDate());
    }

    /// <summary>
    /// Updates the date.
    /// </summary>
    /// <returns>The date.</returns>
    private IEnumerator UpdateDate()
    {
        while (true)
        {
            // Because oldDay starts at -1, the first check passes and the labels fill on the first
            // frame, as long as Day is not -1.
            yield return new WaitUntil(() => GameManager.Instance.Game.Day != this.oldDay);
            // The day is stored before the labels are updated, so the next wait blocks until the
            // day changes again.
            this.oldDay = GameManager.Instance.Game.Day;
            this.dayString.text = Utils.GetDayOfWeekNumber(GameManager.Instance.Game.Day).ToString();
            this.weekString.text = Utils.GetWeekNumber(GameManager.Instance.Game.Day).ToString();
        }
    } 
    #endregion
}
