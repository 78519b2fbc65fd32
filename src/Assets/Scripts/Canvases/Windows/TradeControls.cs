/*
 * Runs the trade buttons and the counter-offer slider. SetupCounterOfferSlider picks the slider's
 * starting price from the trade state, and CounterOffer holds the value the slider reports back.
 * Deal, No Deal and Counter Offer act on that value through TradeManager. buttonPressed locks Deal
 * and No Deal once a final choice is made, until EnableControllerButtons clears it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TradeControls : MonoBehaviour {

	private AudioSource sfx;

	[SerializeField]
	private AudioClip counterOfferButton;

	[SerializeField]
	private AudioClip dealButton;

	[SerializeField]
	private AudioClip nodealButton;

	[SerializeField]
	private AudioClip error;

	private CounterOfferDisplay counterOfferDisplay;

	private int minValue = 0;
	private int maxValue = 0;
	private int padValue = 0;
	private int increment = 0;

	private int counterOffer;

	private bool buttonPressed = false;

	
	private void Start () {
		sfx = GetComponent<AudioSource>();
		counterOfferDisplay = FindObjectOfType<CounterOfferDisplay>();
	}
	
	public void SetupCounterOfferSlider() {
		TradeManager tradeManager = TradeManager.Instance;
		
		int currentPrice;
		NPC npc = tradeManager.TradeService.Npc;
		int cash = GameManager.Instance.Game.Cash;

		// An Offer of -1 means the NPC has made no offer, and a PcOffer of -1 means the player has
		// not countered. With a seller the start is capped at cash: a seller offer of 120 with 80
		// cash starts the slider at 80.
		if (npc.Type == NPCType.SELLER) {
			// If offer already made
			if (tradeManager.TradeService.Trade.Offer > -1) {
				// If still didn't counter
      			if (tradeManager.TradeService.Trade.PcOffer == -1) { 
					// Take seller's offer
        			currentPrice = Mathf.Min(tradeManager.TradeService.Trade.Offer, cash); 
				} else {
          			// After a counter, the slider resumes from the player's own last offer.
          			currentPrice = tradeManager.TradeService.Trade.PcOffer;
				}
			} else {
				currentPrice = Mathf.Min(tradeManager.EstimatedPrice, cash);
			}
		} else {
			// If offer already made	
			if (tradeManager.TradeService.Trade.Offer > -1) {
				// If still didn't counter
      			if (tradeManager.TradeService.Trade.PcOffer == -1) { 
					// Take seller's offer
        			currentPrice = tradeManager.TradeService.Trade.Offer;
				} else {
          			currentPrice = tradeManager.TradeService.Trade.PcOffer;
				}	
			} else if (tradeManager.EstimatedPrice > 0) {
				// Used only when positive; otherwise the start is the price paid for the NPC's
				// inventory item.
				currentPrice = tradeManager.EstimatedPrice;
			} else {
				// Everything failed, take suggested price
				currentPrice = ShopManager.Instance.GetPricePaid(npc.InventoryId);
			}
		}
		// Only a seller's slider gets a ceiling, taken from cash through
		// Utils.GetPriceRoundedByIncrement; buyers get -1. This local, not the MaxValue field, is
		// what the display receives.
		int maxValue = npc.Type == NPCType.SELLER ? Utils.GetPriceRoundedByIncrement(cash, 0, false) : -1;

		counterOfferDisplay.Inizialize(currentPrice, maxValue);
    }

	public void DealButton() {
		if (!buttonPressed) {
			sfx.clip = dealButton;
			Utils.PlayEffectAudioSource(sfx);
			// Matching the offer exactly accepts it. Any other value is sent as a counter offer
			// instead, and buttonPressed stays false so the player can keep negotiating.
			if (counterOffer == TradeManager.Instance.TradeService.Trade.Offer) {
				buttonPressed = true;
				TradeManager.Instance.DealButton();
				DisableControllerButtons();
			} else {
				CounterOfferButton();
			}
		}
	}

	public void NoDealButton() {
		if (!buttonPressed) {
			buttonPressed = true;
			sfx.clip = nodealButton;
			Utils.PlayEffectAudioSource(sfx);
			TradeManager.Instance.NoDealButton();
			DisableControllerButtons();
		}
	}

	public void CounterOfferButton() {
		// When trading with a seller, a counter above current cash is refused with an error sound
		// and a message.
		if (TradeManager.Instance.TradeService.Npc.Type == NPCType.SELLER && GameManager.Instance.Game.Cash < counterOffer) {
			sfx.clip = error;
			Utils.PlayEffectAudioSource(sfx);
			GameObject.Find("NPCQueue").GetComponent<NPCQueue>().PrintOnEndTradeWindow(TextManager.OhNo(), TextManager.NotEnoughMoney());
		} else {
			sfx.clip = counterOfferButton;
			Utils.PlayEffectAudioSource(sfx);

			// The label copies the display's text rather than formatting counterOffer.
			GameObject.Find("CurrentPrice").GetComponent<Text>().text = "<b>$ " + counterOfferDisplay.gameObject.transform.GetComponentInChildren<Text>().text + "</b>";
			TradeManager.Instance.CounterOffer(counterOffer);
		}
	}

	public void DisableControllerButtons() {
		counterOfferDisplay.DeInizialize();

		foreach(GameObject singleButton in GameObject.FindGameObjectsWithTag("GameController")) {
			singleButton.GetComponent<Button>().interactable = false;
		}
	}

	public void EnableControllerButtons() {
		foreach(GameObject singleButton in GameObject.FindGameObjectsWithTag("GameController")) {
			singleButton.GetComponent<Button>().interactable = true;
		}

		// This is the only place in this class that clears buttonPressed, which unlocks Deal and
		// No Deal.
		buttonPressed = false;
	}

	public int MinValue {
		get {
        	return minValue;
		}
		set {
			minValue = value;
		}
    }

	public int MaxValue {
		get {
        	return maxValue;
		}
		set {
			maxValue = value;
		}
    }

	public int PadValue {
		get {
        	return padValue;
		}
		set {
			padValue = value;
		}
    }

	public int Increment {
		get {
        	return increment;
		}
		set {
			increment = value;
		}
    }

	public int CounterOffer {
		get {
        	return counterOffer;
		}
		set {
			counterOffer = value;
		}
    }
}
