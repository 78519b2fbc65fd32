/*
 * Runs one haggling session between the player and an NPC that is exactly one of buyer or seller,
 * keeping progress in a Trade. The constructor fixes the tolerated price variation and the
 * threshold price from NPC.FinalPrice, and may open with an NPC offer, where Offer -1 means the
 * NPC has not priced yet. Each counterOffer call then checks, in order: fake detection,
 * acceptance, last call, walking away, and otherwise a new NPC offer moved toward the player's
 * price. Once NoDeal or LastCall is set, further counter-offers are ignored.
 */
using UnityEngine;

public class TradeService
{
    private NPC npc;
    private Trade trade;

    private float maximumPercentage; // l'NPC accetta uno sconto massimo del 20% dal prezzo
    private int thresholdPrice; // sotto questo prezzo NPC commerciante ti manda affanculo direttamente

    private static float BASE_DISCOUNT_PERCENTAGE = 0.2f;

    private static float ASK_OFFER_PROBABILITY = 0.5f;
    private static float ASK_OFFER_IMPATIENT_PROBABILITY_MODIFIER = 0.2f;
    private static float ASK_OFFER_NO_ESTIMATE_MODIFIER = 0.2f;

    private static float LAST_CALL_INCREMENTAL_PROBABILITY = 0.3f;
    private static float LAST_CALL_IMPATIENT_PROBABILITY = 0.2f;
    private static int LAST_CALL_PATIENT_TURNS = 1;
    
    private static float NO_DEAL_FUCK_OFF_PROBABILITY = 0.1f;

    private static float BAD_COUNTER_OFFER_GREED_MODIFIER = -0.01f;
    private static float BAD_COUNTER_OFFER_DISCOUNT_PERCENTAGE = 0.05f;

    private static float COUNTER_OFFER_GREED_MODIFIER = -0.1f;
    private static float COUNTER_OFFER_BASE_MODIFIER = 0.6f;

	private static float IDENTIFY_FAKE_NPC_PROBABILITY = 0.8f;
	private static float IDENTIFY_FAKE_NPC_COMPETENCE_MODIFIER = 0.1f; // max 0.1f (10% addizionale) più probabilità se è esperto nel campo specifico del falso
	private static float IDENTIFY_FAKE_EXPERT_SELLING_HINT_MODIFIER = 0.1f;
	private static float IDENTIFY_FAKE_DISCOUNT = 0.6f; // NPC propone il 60% del valore del falso

    public TradeService(NPC npc, int estimatedPcPrice)
    {
        this.npc = npc;

        // Rejecting both invalid roles lets later code treat isSeller and isBuyer as exact
        // opposites.
        if(!this.npc.isBuyer && !this.npc.isSeller)
        {
            string errorMessage = "NPC is neither seller nor buyer";
            Debug.Log(errorMessage);
            throw new UnityException(errorMessage);
        }

        if(this.npc.isBuyer && this.npc.isSeller)
        {
            string errorMessage = "NPC is both seller and buyer";
            Debug.Log(errorMessage);
            throw new UnityException(errorMessage);
        }

        trade = new Trade();

        // maximumPercentage must be set before calculateThresholdPrice, which reads it.
        maximumPercentage = calculateMaximumPriceVariationPercentage();
        thresholdPrice = calculateThresholdPrice();

        bool priceEstimated = estimatedPcPrice > 0;

        // E.g. an impatient NPC with no price estimate has a 0.5 + 0.2 + 0.2 = 0.9 chance to open
        // with an offer.
        bool npcStartsWithOffer = checkIfNPCStartsWithOffer(this.npc.Impatient, priceEstimated);
        if(npcStartsWithOffer)
        {
            trade.Offer = Utils.GetPriceRoundedByIncrement(this.npc.FinalPrice);
        }
        else
        {
            // -1 marks that the NPC has made no offer; counterOffer replaces it with the unrounded
            // FinalPrice.
            trade.Offer = -1;
        }
    }

    public Trade Trade
    {
        get
        {
            return trade;
        }
    }

    public NPC Npc {
        get
        {
            return npc;
        }
    }

    #region PUBLIC METHODS
    public void counterOffer(int counterOffer)
    {
        // The NPC's answer in a last-call round is final, so no later round is processed.
        if (trade.NoDeal || trade.LastCall)
        {
            Debug.Log("Trade is not updatable");
            return;
        }

        trade.PcOffer = counterOffer;
        trade.OfferCount++;

        if(trade.Offer == -1)
        {
            trade.Offer = Npc.FinalPrice;
        }

		// Only a buying NPC shown an inauthentic item can spot a fake, and spotting it ends the
		// trade before price is evaluated.
		if(npc.Type == NPCType.BUYER && !npc.Item.Authentic)
		{
			if (IdentifiedAsFake())
			{
				trade.NoDeal = true;
				trade.IdentifiedAsFake = true;
		
				return;
			}
		}

        if (evaluateCounterOffer())
        {
            trade.Deal = true;
            trade.Offer = counterOffer;

            return;
        }

        // LastCall is set before the no-deal check because checkNoDeal can only fire during last
        // call.
        trade.LastCall = checkLastCall();

        if (checkNoDeal())
        {
            trade.NoDeal = true;

            return;
        }

        //new offer setup
        trade.WtfAreUKiddingMe = checkIfPcOfferIsWorseThanThresholdPrice();
        // The flag set just above must be in place first, because calculateNewOffer reads it to
        // choose the small step.
        trade.Offer = calculateNewOffer();

        // If the NPC's new offer lands exactly on the player's price, the deal closes at that
        // price.
        if(trade.Offer == counterOffer)
        {
            trade.Deal = true;
            
            return;
        }
    }

    #endregion

	#region SUBTYPE METHODS
	#region INITIALIZATION
	// probabilità che l'NPC cominci la trattativa con un'offerta
    private bool checkIfNPCStartsWithOffer(bool npcIsImpatient, bool priceEstimated)
	{
		float probability = ASK_OFFER_PROBABILITY;
		if(npcIsImpatient)
		{
			probability += ASK_OFFER_IMPATIENT_PROBABILITY_MODIFIER;
		}
		
		if(!priceEstimated)
		{
			probability += ASK_OFFER_NO_ESTIMATE_MODIFIER;
		}

		return Utils.probabilityCheck(probability);
	}

    private string getSpeechForFirstOffer()
    {
        return TextManager.MyFirstPriceIs(trade.Offer);
    }

    private string getSpeechForOfferRequest()
    {
        return TextManager.WhatsYourPrice();
    }
	#endregion

	#region COUNTER OFFER
	#region SUCCESS METHODS
	public string getSpeechForAcceptedOffer(bool fakeAware)
	{
		return TextManager.AcceptedOffer(npc, trade.Offer, fakeAware, npc.Type == NPCType.BUYER);
	}
	#endregion

	#region REAL CONTROL EVALUATION
	private bool evaluateCounterOffer()
    {
        if(npc.isSeller)
        {
            // A seller accepts any player price at or above FinalPrice or its current offer; a
            // buyer mirrors this with prices at or below.
            if(trade.PcOffer >= Npc.FinalPrice)
			{
				return true;
			}

			if(trade.PcOffer >= trade.Offer)
			{
				return true;
			}
		}
		
        if(npc.isBuyer)
        {
            if(trade.PcOffer <= Npc.FinalPrice)
			{
				return true;
			}

			if(trade.PcOffer <= trade.Offer)
			{
				return true;
			}
        }

        // nuova offerta peggiore di quella precedente
        float probability = (float)(trade.PcOffer - thresholdPrice)/(npc.FinalPrice - thresholdPrice);

        // The acceptance chance scales between the threshold and FinalPrice; e.g. a seller with
        // FinalPrice 1000, threshold 800 and player offer 900 gives (900-800)/(1000-800) = 0.5,
        // and a buyer with threshold 1200 and player offer 1100 also gives 0.5.
        return Utils.probabilityCheck(probability);
    }
	#endregion

	#region DEAL DURATION (MANDATORY AND TIME MANAGEMENT)
	// quanto pc deve scontare al massimo dal prezzo proposto
	private float calculateMaximumPriceVariationPercentage()
    {
        // With a zero modifier this is 0.2.
        return BASE_DISCOUNT_PERCENTAGE + PCManager.Instance.GetPriceVariationPercentageModifier();
    }

	// prezzo sotto il quale npc mandano il pc affanculo direttamente
	private int calculateThresholdPrice()
    {
        int newPrice = 0;

        if(npc.isSeller)
        {
            // E.g. FinalPrice 1000 and 0.2 give a seller threshold of 800 and a buyer threshold of
            // 1200.
            newPrice = Mathf.RoundToInt(npc.FinalPrice * (1f - maximumPercentage));
        }
        else
        {
            newPrice = Mathf.RoundToInt(npc.FinalPrice * (1f + maximumPercentage));
        }

        return newPrice;
    }

    private int calculateDeltaOffer()
    {
        if (npc.isSeller)
        {
            // Positive while the two sides are still apart, for either role.
            return trade.Offer - trade.PcOffer;
        }
        else
        {
            return trade.PcOffer - trade.Offer;
        }
    }
	#endregion

	#region LAST CALL
	private bool checkLastCall()
	{
		bool impatient = npc.Impatient;
		// A patient NPC never calls last call on its first round.
		int offerCount = trade.OfferCount;
		
		// patient is acting like shit, check if is last call
		if(!impatient && offerCount <= LAST_CALL_PATIENT_TURNS)
		{
			return false;
		}
		
		float probability = 0;
		
		// sei impaziente, ti faccio in culo prima
		if(impatient)
		{
			probability = LAST_CALL_IMPATIENT_PROBABILITY;
		}
		
		// se sei troppo paziente, hai visto un po troppi mercati e poi te lo faccio in culo
		probability += offerCount * (LAST_CALL_INCREMENTAL_PROBABILITY - PCManager.Instance.GetLastCallProbabilityModifier());
		
		// E.g. an impatient NPC on round 1 with a zero modifier gets 0.2 + 1 × 0.3 = 0.5, and a
		// patient one on round 2 gets 0.6.
		return Utils.probabilityCheck(probability);
	}
	#endregion

	#region NO DEAL
	private bool checkNoDeal()
	{
		// Outside last call the NPC never walks away; inside it, a flat 0.1 chance ends the trade
		// regardless of price, and otherwise only a player price beyond the threshold does.
		if(!trade.LastCall)
		{
			return false;
		}

		// se sei in LAST CALL, NPC ha probabilità di mandarti affanculo
		if(Utils.probabilityCheck(NO_DEAL_FUCK_OFF_PROBABILITY))
		{
			return true;
		}
		
		// se sei in LAST CALL e la tua offerta è peggiore di TH price, ti mando in culo 
		return checkIfPcOfferIsWorseThanThresholdPrice();
	}
	#endregion

	#region NEW OFFERS
	#region CONTROLS
	private bool checkIfPcOfferIsWorseThanThresholdPrice()
	{
		if(npc.isSeller)
		{
			// For a seller, below the threshold is too low; for a buyer, above it is too high.
			return trade.PcOffer < thresholdPrice;
		}
		
		return trade.PcOffer > thresholdPrice;
	}
	#endregion
	
	#region CALCULATION
	// calcolo nuova offerta
	private int calculateNewOffer()
	{
		if(trade.WtfAreUKiddingMe)
		{
			float greedBonus = npc.Greed * BAD_COUNTER_OFFER_GREED_MODIFIER; // se è greedy aggiungo percentuale
			float modifier = BAD_COUNTER_OFFER_DISCOUNT_PERCENTAGE + greedBonus;
			
			int positiveNegativeSign = 0;
			if(npc.isSeller)
			{
				positiveNegativeSign = -1;
			}
			else
			{
				positiveNegativeSign = 1;
			}
			
			// Small step example: a seller with Offer 1000 and Greed 2 gets modifier 0.05 - 0.02 =
			// 0.03, giving 970 before rounding.
			int nextOffer = Mathf.RoundToInt(trade.Offer * (1f + (positiveNegativeSign * modifier)));
			
			// The clamp keeps a seller from raising, and a buyer from lowering, its own offer.
			if( (npc.isSeller && nextOffer > trade.Offer) || 
			   (npc.isBuyer && nextOffer < trade.Offer) )
			{
				nextOffer = trade.Offer;
			}
			
			return Utils.GetPriceRoundedByIncrement(nextOffer);
		}
		
		// Random.Range with ints excludes 16, so this adds 0.00 to 0.15.
		float counterOfferAddition = 0.01f * Random.Range(0, 16);
		float agressivityModifier = PCManager.Instance.GetCounterOfferModifier();
		
		float greedModifier = npc.Greed * COUNTER_OFFER_GREED_MODIFIER;
		
		int newDeltaOffer = Mathf.RoundToInt(calculateDeltaOffer() * 0.5f);
		
		// E.g. a seller with Offer 1000, player offer 800, Greed 1, zero PC modifier and addition
		// 0.05: the delta 200 is halved to 100, and times 0.6 - 0.05 - 0.1 = 0.45 gives 45, which
		// is negated to -45, so the new offer is 955 before rounding.
		int offerAdd = Mathf.RoundToInt(newDeltaOffer * (COUNTER_OFFER_BASE_MODIFIER - counterOfferAddition + agressivityModifier + greedModifier));
		
		if(npc.isSeller)
		{
			offerAdd = -1 * offerAdd;
		}
		
		// Steps with the wrong sign are zeroed, so the NPC never moves away from the player.
		if( (npc.isSeller && offerAdd > 0) || (npc.isBuyer && offerAdd < 0) )
		{
			offerAdd = 0;
		}
		
		int newOffer = trade.Offer + offerAdd;
		
		if( (npc.isSeller && newOffer > trade.Offer) || (npc.isBuyer && newOffer < trade.Offer) )
		{
			newOffer = trade.Offer;
		}
		
		return Utils.GetPriceRoundedByIncrement(newOffer);
	}
	#endregion
	#endregion
	#endregion

	#region FAKE HANDLING
	private bool IdentifiedAsFake() {
		// E.g. Competence 1, zero PC modifier and an expert estimate give 0.8 + 0.1 - 0.1 = 0.8.
		float probability = IDENTIFY_FAKE_NPC_PROBABILITY + (npc.Competence * IDENTIFY_FAKE_NPC_COMPETENCE_MODIFIER);
		bool expertHint = npc.isBuyer && ShopManager.Instance.GetInventoryItem(npc.InventoryId).EstimatedByExpert;
		probability -= PCManager.Instance.GetFakeDiscoveryProbabilityModifier() + (expertHint ? IDENTIFY_FAKE_EXPERT_SELLING_HINT_MODIFIER : 0);
		return Utils.probabilityCheck(probability);		
	}
	
	public static int GetFakeDiscountedPrice(int originalPrice) {
		// E.g. a price of 1000 becomes 600 before increment rounding.
		return Utils.GetPriceRoundedByIncrement(Mathf.RoundToInt(originalPrice * IDENTIFY_FAKE_DISCOUNT));
	}
	#endregion
	
	#endregion
}
