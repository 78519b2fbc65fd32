/*
 * Keeps the on-screen cash total in step with the game's cash. On each change it shows an animated
 * signed difference, green for a gain and red for a loss. A coroutine waits for a change, triggers
 * the ShowDifference animation, and then waits while ShowingDifference is true; animator state
 * behaviours set and clear that flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InventoryCash : MonoBehaviour
{
    private Text cashDifferenceText;
    private Outline cashDifferenceBorder;

    /// <summary>
    /// -1 marks that nothing has been shown yet, so the first pass writes only the total, with no
    /// difference.
    /// </summary>
    private int oldCash = -1;
    private bool showingDifference;

    private void Start()
    {
        Transform difference = transform.Find("DifferenceText");
        cashDifferenceText = difference.GetComponent<Text>();
        cashDifferenceBorder = difference.GetComponent<Outline>();
        StartCoroutine(InventoryCashUpdater());
    }

    private void OnDestroy()
    {
        StopCoroutine(InventoryCashUpdater());
    }

    private IEnumerator InventoryCashUpdater()
    {
        while (true)
        {
            /* aspetta che il denaro cambi */
            yield return new WaitUntil(() => !showingDifference && GameManager.Instance.Game.Cash != oldCash);

            /* Mostra il numero di quanto ha guadagnato/perso */
            if (oldCash != -1)
            {
                // Changes made during the animation are merged. After showing +20 (100 to 120),
                // cash moving to 150 and then 110 meanwhile shows only -10 on the next pass.
                int difference = GameManager.Instance.Game.Cash - oldCash;
                cashDifferenceText.text = (difference > 0 ? "+" : "-") + Utils.GetLocalizedStringForNumber(Mathf.Abs(difference));
                cashDifferenceBorder.effectColor = GameManager.Instance.Game.Cash - oldCash > 0 ? TextManager.GREEN_TEXT_COLOR : TextManager.RED_TEXT_COLOR;

                GetComponent<Animator>().SetTrigger("ShowDifference");
                Utils.PlayEffectAudioSource(GetComponent<AudioSource>());
            }

            GetComponent<Text>().text = Utils.GetLocalizedStringForNumber(GameManager.Instance.Game.Cash);
            oldCash = GameManager.Instance.Game.Cash;
        }
    }

    public bool ShowingDifference
    {
        get
        {
            return showingDifference;
        }

        set
        {
            showingDifference = value;
        }
    }
}
