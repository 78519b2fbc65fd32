using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counter-offer entry with hold-to-repeat increment and decrement buttons and a numeric input
/// field. All of them write TradeControls.CounterOffer.
/// </summary>
public class CounterOfferDisplay : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// SFX audio source.
    /// </summary>
    private AudioSource sfx;

    /// <summary>
    /// Regulator button.
    /// </summary>
    [SerializeField]
    private AudioClip regulatorButton;

    /// <summary>
    /// Incremnt offer button.
    /// </summary>
    private bool incrementOfferButton;

    /// <summary>
    /// Decrement offer button.
    /// </summary>
    private bool decrementOfferButton;

    /// <summary>
    /// Indicates if the buttons are active.
    /// </summary>
    private bool buttonsActive;

    /// <summary>
    /// Price gap.
    /// </summary>
    private int priceGap;

    /// <summary>
    /// Maximum offer for Robin.
    /// </summary>
    private int maxOffer;

    /// <summary>
    /// Input text.
    /// </summary>
    private InputField inputText;

    /// <summary>
    /// Display text.
    /// </summary>
    private Text displayText;

    /// <summary>
    /// Trade controls script.
    /// </summary>
    private TradeControls tradeControls;

    /// <summary>
    /// Starting displayed number.
    /// </summary>
    private int startingDisplayedNumber;
    #endregion

    #region Methods 
    /// <summary>
    /// Using this for initialization.
    /// </summary>
    private void Start()
    {
        this.sfx = this.GetComponent<AudioSource>();
        this.inputText = this.transform.GetComponentInChildren<InputField>();
        this.displayText = this.transform.Find("DisplayText").GetComponent<Text>();
        this.tradeControls = FindObjectOfType<TradeControls>();
        // Shows a number pad on touch-screen keyboards.
        this.inputText.keyboardType = TouchScreenKeyboardType.NumberPad;
        // Both loops run for the object's lifetime. Each idles until buttonsActive and its own
        // hold flag are both true.
        this.StartCoroutine(this.IEIncrementButton());
        this.StartCoroutine(this.IEDecrementButton());
    }

    /// <summary>
    /// Method called when this script is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        this.StopCoroutine(this.IEIncrementButton());
        this.StopCoroutine(this.IEDecrementButton());
    }

    /// <summary>
    /// Initializes the counter offer display.
    /// </summary>
    /// <param name="initialPrice">Initial price.</param>
    /// <param name="maxOffer">Max offer.</param>
    public void Inizialize(int initialPrice, int maxOffer = -1)
    {
        // -1 means no upper limit on increments.
        this.maxOffer = maxOffer;
        // The step size depends on the price, and the starting price is rounded by that step.
        this.priceGap = Utils.GetCounterOfferIncrement(initialPrice);
        this.tradeControls.CounterOffer = Utils.GetPriceRoundedByIncrement(
            initialPrice,
            this.priceGap,
            false);
        this.inputText.interactable = true;
        this.inputText.text = this.tradeControls.CounterOffer.ToString();
        this.displayText.text = Utils.GetLocalizedStringForNumber(this.tradeControls.CounterOffer);
        this.buttonsActive = true;
    }

    /// <summary>
    /// Deinitializes the counter offer display.
    /// </summary>
    public void DeInizialize()
    {
        // Clears the display and blocks the hold loops. CounterOffer itself is left unchanged.
        this.inputText.text = string.Empty;
        this.displayText.text = string.Empty;
        this.inputText.interactable = false;
        this.buttonsActive = false;
    }

    /// <summary>
    /// Coroutione that check if the first increment offer button is pressed.
    /// </summary>
    /// <returns>The increment offer.</returns>
    private IEnumerator IEIncrementButton()
    {
        while (true)
        {
            yield return new WaitUntil(() => this.buttonsActive && this.incrementOfferButton);
            // Restarting at 1 on each new hold resets the repeat speed.
            int loopNumber = 1;
            while (this.incrementOfferButton) 
            {
                float lastLoopTime = Time.time;
                // The limit is checked before a step. With maxOffer 1000, an offer of 990 and a
                // step of 50, one more step gives 1040.
                if (this.maxOffer != -1 && this.tradeControls.CounterOffer >= this.maxOffer)
                {
                    break;
                }

                this.ExecuteOfferUpdate(true);
                loopNumber++;
                // The wait ends at once on release. Otherwise the next step comes after the delay
                // for this loop number.
                yield return new WaitWhile(() => this.incrementOfferButton && Time.time - lastLoopTime < this.GetSecondsToWait(loopNumber));
            }
        }
    }

    /// <summary>
    /// Coroutione that check if the first decrement offer button is pressed.
    /// </summary>
    /// <returns>The increment offer.</returns>
    private IEnumerator IEDecrementButton()
    {
        while (true)
        {
            yield return new WaitUntil(() => this.buttonsActive && this.decrementOfferButton);
            int loopNumber = 1;
            while (this.decrementOfferButton)
            {
                float lastLoopTime = Time.time;
                // Checked before each step, so decrementing stops once the offer is 0 or less.
                if (this.tradeControls.CounterOffer <= 0)
                {
                    break;
                }

                this.ExecuteOfferUpdate(false);
                loopNumber++;
                yield return new WaitWhile(() => this.decrementOfferButton && Time.time - lastLoopTime < this.GetSecondsToWait(loopNumber));
            }
        }
    }

    /// <summary>
    /// Executes the offer update both ways.
    /// </summary>
    private void ExecuteOfferUpdate(bool increment)
    {
        this.sfx.clip = this.regulatorButton;
        Utils.PlayEffectAudioSource(this.sfx);
        // The step uses the current gap, then the gap is recomputed from the new value. Crossing a
        // threshold therefore changes the size of the next step.
        this.tradeControls.CounterOffer += increment ? this.priceGap : -this.priceGap;
        this.priceGap = Utils.GetCounterOfferIncrement(this.tradeControls.CounterOffer);
        this.displayText.text = Utils.GetLocalizedStringForNumber(this.tradeControls.CounterOffer);
        this.inputText.text = this.tradeControls.CounterOffer.ToString();
    }

    /// <summary>
    /// Gets the seconds to wait for increment 
    /// </summary>
    /// <returns>The seconds to wait.</returns>
    /// <param name="loopNumber">Loop number.</param>
    private float GetSecondsToWait(int loopNumber)
    {
        // Delays for a hold: the first six steps land at about 0, 0.3, 0.6, 0.8, 1.0 and 1.2 s.
        // After the twelfth step the delay drops to 0.05 s.
        if (loopNumber <= 3)
        {
            return 0.3f;    
        }

        if (loopNumber <= 6)
        {
            return 0.2f;
        }

        if (loopNumber <= 12)
        {
            return 0.1f;
        }

        return 0.05f;
    }

    /// <summary>
    /// Ons the value changed.
    /// </summary>
    public void OnValueChanged()
    {
        // Only refreshes the formatted display while typing. CounterOffer changes only in
        // OnEndEdit.
        try
        {
            if (string.IsNullOrEmpty(this.inputText.text))
            {
                this.displayText.text = string.Empty;
                return;
            }

            // Throws on non-numeric text or values above 2147483647. The exception is logged, and
            // the display keeps its previous text.
            int price = int.Parse(this.inputText.text);
            this.displayText.text = Utils.GetLocalizedStringForNumber(price);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Ons the end edit.
    /// </summary>
    public void OnEndEdit()
    {
        try
        {
            int valueEntered;
            // Text that does not parse, including empty text, reverts to StartingDisplayedNumber.
            if (!int.TryParse(this.inputText.text, out valueEntered))
            {
                this.SetOfferValue(this.startingDisplayedNumber);
                return;
            }

            // se robin deve rispondere
            bool precautionsTowardsRobin = NPCQueue.Instance.VisibleCustomerQueue.ElementAt(0).Info.Npc.Type == NPCType.SELLER ? false : true;
            // The rounding flag is true unless the first visible customer is a SELLER. An empty
            // queue throws in ElementAt, and the catch below logs it.
            this.priceGap = Utils.GetCounterOfferIncrement(valueEntered);
            valueEntered = Utils.GetPriceRoundedByIncrement(valueEntered, this.priceGap, precautionsTowardsRobin);
            this.SetOfferValue(valueEntered);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Sets the value of the offer.
    /// </summary>
    /// <param name="value">Value.</param>
    private void SetOfferValue(int value)
    {
        this.displayText.text = Utils.GetLocalizedStringForNumber(value);
        this.inputText.text = value.ToString();
        this.tradeControls.CounterOffer = value;
        // Moves the selection off the input field. A missing left neighbour throws after the
        // values above are already set.
        this.inputText.FindSelectableOnLeft().Select();
    }
    #endregion

    #region Getter & Setter
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="CounterOfferDisplay"/> increment offer button.
    /// </summary>
    /// <value><c>true</c> if increment offer button; otherwise, <c>false</c>.</value>
    public bool IncrementOfferButton
    {
        get { return this.incrementOfferButton; }
        set { this.incrementOfferButton = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="CounterOfferDisplay"/> decrement offer button.
    /// </summary>
    /// <value><c>true</c> if decrement offer button; otherwise, <c>false</c>.</value>
    public bool DecrementOfferButton
    {
        get { return this.decrementOfferButton; }
        set { this.decrementOfferButton = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="CounterOfferDisplay"/> buttons are active.
    /// </summary>
    /// <value><c>true</c> if buttons active; otherwise, <c>false</c>.</value>
    public bool ButtonsActive
    {
        get { return this.buttonsActive; }
        set { this.buttonsActive = value; }
    }

    /// <summary>
    /// Gets or sets the starting displayed number.
    /// </summary>
    /// <value>The starting displayed number.</value>
    public int StartingDisplayedNumber
    {
        get { return this.startingDisplayedNumber; }
        set { this.startingDisplayedNumber = value; }
    }
    #endregion
}
