/*
 * Drives the shop counter through its UI the way a player would, then checks the game state that
 * results. A single static game is shared by every helper, and each test replaces it first through
 * NewGame or OpenShop. Each UI step is followed by a few engine frames and by Popped, so the
 * balloon buttons have settled before the next label is read. Visit inserts a prepared customer
 * into the queue, and Next sends customers away until that one is first. The last three tests call
 * TradeService, DirectEventManager and EncounterService directly, with no customer at the counter.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A customer's visit at the counter (issue 7): scan, expert, fakes, negotiation, brainwash, encounters, direct events.
/// The host delivers the balloon buttons' Popped animation event; customers are set up as the queue would hold them.
/// </summary>
public class VisitTests
{
    /// <summary>
    /// Shared by all helpers and replaced by NewGame, so a test only sees its own game after
    /// calling NewGame or OpenShop.
    /// </summary>
    private static Game game;

    private static void NewGame()
    {
        game = GameHost.NewGame();
    }

    // A new game with the shop open and a customer at the counter
    private static void OpenShop(int day = 1)
    {
        NewGame();
        while (game.Day < day) game.IncrementDay();
        // OpenButton gets three frames before OpenShop, and five more frames pass before the
        // buttons of the customer now at the counter are popped.
        GameHost.Call<StartDayCanvass>("OpenButton");
        EngineLoop.Frames(3);
        GameHost.Call<StartDayCanvass>("OpenShop");
        EngineLoop.Frames(5);
        Popped();
    }

    // The end of the buttons' pop animations
    private static void Popped()
    {
        // Each of three rounds pops every live balloon button and then runs two frames, so buttons
        // that appear during those frames are caught by the next round.
        for (int i = 0; i < 3; i++)
        {
            foreach (NPCBaloonButton button in Scenes.Live<NPCBaloonButton>()) button.Popped();
            EngineLoop.Frames(2);
        }
    }

    private static void Press(string label)
    {
        // The label becomes the index of the button now showing it, so it must match the displayed
        // text exactly, including any suffix such as the reputation change on the police choice.
        NPCBaloon.Instance.ButtonPressed(System.Array.IndexOf(Labels, label));
        EngineLoop.Frames(2);
        Popped();
    }

    private static string[] Labels
    {
        // Always three entries, where index i is the text of Button i, which is the index
        // ButtonPressed takes.
        get { return Enumerable.Range(0, 3).Select(i => GameObject.Find("NPCBaloonButtons/Button" + i).GetComponentInChildren<Text>().text).ToArray(); }
    }

    private static string Speech
    {
        get { return NPCBaloon.Instance.transform.Find("Text").GetComponent<Text>().text; }
    }

    // The customer joins the queue and comes to the counter once the ones before are sent away
    private static NPCAsset Visit(NPCAssetInfo customer)
    {
        // Index 1 puts the customer right behind the head of the total queue; Next then dismisses
        // customers until he is first in the visible queue.
        NPCQueue.Instance.TotalCustomerQueue.Insert(1, customer);
        NPCAsset atCounter = Next(x => x == customer);
        // Fails if Next gave up after its ten rounds with someone else at the counter.
        Assert.Same(customer, atCounter.Info);
        return atCounter;
    }

    private static NPCAsset Next(System.Func<NPCAssetInfo, bool> wanted)
    {
        // At most ten customers are sent away; if the wanted one never comes first, whoever is
        // first is returned and the caller's assert decides.
        for (int i = 0; i < 10 && !wanted(NPCQueue.Instance.VisibleCustomerQueue.First().Info); i++)
        {
            // Uses NotInterested when that choice is shown and otherwise Continue, whichever ends
            // the current visit.
            Press(Labels.Contains(TextManager.NotInterested()) ? TextManager.NotInterested() : TextManager.Continue());
            EngineLoop.Wait(3);
            Popped();
        }
        return NPCQueue.Instance.VisibleCustomerQueue.First();
    }

    private static NPCAssetInfo Customer(NPCType type, System.Action<NPC> setup = null)
    {
        // The setup runs before NPCAssetInfo is built, so values the info works out from the NPC,
        // such as PcItemFakeRecognized in the police test, see the changed item.
        NPC npc = NPCGeneratorService.generateNewNPC(game.Level, type);
        if (setup != null) setup(npc);
        NPCRenderer.Instance.setSpritePositions(npc);
        return new NPCAssetInfo(npc, true);
    }

    private static void Offer(int price)
    {
        // Sets the amount directly, without the input field's rounding, and closes the trade with
        // DealButton instead of a counter offer.
        Object.FindObjectOfType<TradeControls>().CounterOffer = price;
        Object.FindObjectOfType<TradeControls>().DealButton();
        EngineLoop.Frames(2);
        Popped();
    }

    // The offer typed in the counter offer display (rounded to its increment) and proposed
    private static void Type(int price)
    {
        // OnEndEdit has to run before CounterOfferButton so that CounterOffer already holds the
        // rounded typed value the scan test compares with PcOffer.
        GameObject.Find("CounterOfferDisplay/InputField").GetComponent<InputField>().text = price.ToString();
        Object.FindObjectOfType<CounterOfferDisplay>().OnEndEdit();
        Object.FindObjectOfType<TradeControls>().CounterOfferButton();
        EngineLoop.Frames(2);
        Popped();
    }

    private static Trade Trade
    {
        // Read again on every access, so asserts see the trade of whatever TradeService the
        // manager holds at that moment.
        get { return TradeManager.Instance.TradeService.Trade; }
    }

    private static void LetsSee()
    {
        Press(TextManager.LetsSee());
    }

    private static void CloseScan()
    {
        GameHost.Live<ScanWindowCanvas>().OkButton();
        EngineLoop.Frames(2);
        Popped();
    }

    // An impatient seller given offers far below his threshold makes his last call by the third and walks away
    private static void LowballUntilNoDeal(NPCAsset seller)
    {
        // The scan window opened by LetsSee has to be closed before LetsDeal starts the
        // negotiation.
        LetsSee();
        CloseScan();
        Press(TextManager.LetsDeal());
        // At most three offers at half his price, stopping early once he walks away; for a price
        // of 1000 each offer is 500.
        for (int i = 0; i < 3 && !Trade.NoDeal; i++)
        {
            Offer(seller.Info.Npc.FinalPrice / 2);
        }
        Assert.True(Trade.NoDeal);
        Assert.False(Trade.Deal);
    }

    // A customer who wants 1000, at charisma 0: 20% off (a seller) or over (a buyer) is his threshold
    private static TradeService Negotiation(NPCType type, bool impatient)
    {
        // Builds a TradeService with no UI; an authentic item, Greed 0 and a price of 1000 give a
        // seller threshold of 800 and a buyer threshold of 1200.
        NPC npc = NPCGeneratorService.generateNewNPC(game.Level, type);
        npc.Item.Authentic = true;
        npc.FinalPrice = 1000;
        npc.Impatient = impatient;
        npc.Greed = 0;
        return new TradeService(npc, 1000);
    }

    [Fact]
    public void ScanThenCounterOfferThenDeal()
    {
        OpenShop();
        // Maximum insight makes the scan show every trait, which the asserts on the Unknown
        // markers rely on.
        game.Pc.Insight = PCManager.SKILL_MAXIMUM_POINTS;
        // A patient seller counters a low offer instead of ending the trade.
        NPCAsset seller = Visit(Customer(NPCType.SELLER, npc => npc.Impatient = false));
        // Cash and inventory size before the deal, for comparison once he is gone.
        int cash = game.Cash, items = game.Shop.InventoryList.Count;

        GameHost.Call<ScanControls>("ScanNPC");
        ScanWindowCanvas npcScan = GameHost.Live<ScanWindowCanvas>();
        // The figure of the customer's own sex shows, in the shop and in the scanner
        string own = seller.Info.Npc.Generality.Sex == Sex.F ? "Female" : "Male", other = own == "Male" ? "Female" : "Male";
        Assert.False(seller.transform.Find("Appearance/" + other).gameObject.activeSelf);
        Assert.False(npcScan.transform.Find("Scanner/ElementScannedPosition/NPC/" + other).gameObject.activeSelf);
        Sprite body = seller.transform.Find("Appearance/" + own + "/Body").GetComponent<SpriteRenderer>().sprite;
        Assert.NotNull(body);
        // The scanner must show the very same sprite instance as the customer in the shop.
        Assert.Same(body, npcScan.transform.Find("Scanner/ElementScannedPosition/NPC/" + own + "/ScannedBody").GetComponent<Image>().sprite);
        Assert.False(npcScan.transform.Find("ScanDetails/NPCDescription/TraitsMissing").gameObject.activeSelf);
        foreach (string trait in new[] { "Greed", "Competence", "Impatient", "Collector" })
            Assert.False(npcScan.transform.Find("ScanDetails/NPCDescription/" + trait + "Unknown").gameObject.activeSelf);
        npcScan.OkButton();

        LetsSee();
        // The item scan opened by LetsSee ends with the estimated price text for this customer's
        // estimate.
        Assert.EndsWith(TextManager.ItemDetailsEstValue(seller.Info.PcItemEstimatedPrice), GameHost.Live<ScanWindowCanvas>().transform.Find("ScanDetails/ItemDescription").GetComponent<Text>().text);
        CloseScan();
        Press(TextManager.LetsDeal());

        // Far below what he wants: a patient seller counters at his first offer
        Type(seller.Info.Npc.FinalPrice / 2);
        // The rounded amount from the display is what the trade records as the player's offer.
        Assert.Equal(Object.FindObjectOfType<TradeControls>().CounterOffer, Trade.PcOffer);
        Assert.False(Trade.Deal || Trade.NoDeal || Trade.LastCall);
        Assert.Equal(1, Trade.OfferCount);
        // His counter is kept, because offering it back should close the deal at exactly that
        // price.
        int counter = Trade.Offer;

        Offer(counter);
        Assert.True(Trade.Deal);
        Press(TextManager.Continue());
        Assert.True(GameObject.Find("NPCBaloonButtons/Button0").GetComponent<NPCBaloonButton>().IsIn()); // out and in again in one frame
        Press(TextManager.Continue());

        // Cash falls by exactly the counter, and the item is stored with that amount as Payed.
        Assert.Equal(cash - counter, game.Cash);
        Assert.Equal(items + 1, game.Shop.InventoryList.Count);
        Assert.Contains(game.Shop.InventoryList, x => x.Item == seller.Info.Npc.Item && x.Payed == counter);
        Assert.DoesNotContain(seller, NPCQueue.Instance.VisibleCustomerQueue);
    }

    [Fact]
    public void RefusedCounterOffersEndInNoDeal()
    {
        OpenShop();
        NPCAsset seller = Visit(Customer(NPCType.SELLER, npc => npc.Impatient = true));
        // No brainwash charges, so the brainwash choice must not appear after the failed trade.
        game.BrainwashAvailable = 0;
        // Today's no-deal count before the trade, expected to rise by one.
        int cash = game.Cash, items = game.Shop.InventoryList.Count, noDeals = game.GameStats.GetStats(GameStatType.NO_DEALS).DailyTotal;

        LowballUntilNoDeal(seller);
        Press(TextManager.Continue());
        // Checks every live Text in the scene, not only the three button labels.
        Assert.DoesNotContain(TextManager.Brainwash(), Scenes.Live<Text>().Select(x => x.text));
        Press(TextManager.Continue());

        Assert.Equal(cash, game.Cash);
        Assert.Equal(items, game.Shop.InventoryList.Count);
        Assert.Equal(noDeals + 1, game.GameStats.GetStats(GameStatType.NO_DEALS).DailyTotal);
        Assert.DoesNotContain(seller, NPCQueue.Instance.VisibleCustomerQueue);
    }

    [Fact]
    public void BrainwashRestartsAFailedNegotiation()
    {
        OpenShop();
        NPCAsset seller = Visit(Customer(NPCType.SELLER, npc => npc.Impatient = true));
        // One charge, which the brainwash choice uses up.
        game.BrainwashAvailable = 1;
        int cash = game.Cash;

        LowballUntilNoDeal(seller);
        Press(TextManager.Continue());
        Press(TextManager.Brainwash());

        Assert.Equal(0, game.BrainwashAvailable);
        Assert.NotNull(GameHost.Live<BrainwashCanvas>()); // the flash
        // A restarted trade has no walk-away, no last call and no offers counted yet.
        Assert.False(Trade.NoDeal || Trade.LastCall);
        Assert.Equal(0, Trade.OfferCount);
        // With Offer at -1 the seller is expected to ask for a price; otherwise he names his first
        // price.
        Assert.Equal(Trade.Offer == -1 ? TextManager.WhatsYourPrice() : TextManager.MyFirstPriceIs(Trade.Offer), Speech);

        // The seller takes at least what he wants
        Offer(Mathf.Max(Trade.Offer, seller.Info.Npc.FinalPrice));
        Assert.True(Trade.Deal);
        Press(TextManager.Continue());
        Press(TextManager.Continue());
        // Trade.Offer now holds the agreed amount, so cash falls by that.
        Assert.Equal(cash - Trade.Offer, game.Cash);
    }

    [Fact]
    public void TheExpertSpotsAFakeAndTheSellerLowersHisPrice()
    {
        OpenShop();
        // Hires an expert so the scan window can call him.
        ShopManager.Instance.Hire(NPCGeneratorService.generateNewEmployee(true, game.Level, EmployeeType.EXPERT), true);
        game.Pc.Competence = 0; // the PC never sees the fake himself
        game.CallExpertAvailable = 10;

        // The expert's estimate may fail and he may miss the fake: a fake seller at a time until he spots one
        NPCAsset seller = null;
        // Up to ten fake sellers; before each new visit, the scan window left open by the previous
        // try is closed.
        for (int tries = 0; tries < 10 && (seller == null || !seller.Info.PcItemFakeRecognized); tries++)
        {
            if (seller != null) CloseScan();
            seller = Visit(Customer(NPCType.SELLER, npc => npc.Item.Authentic = false));
            LetsSee();
            int calls = game.CallExpertAvailable;
            GameHost.Live<ScanWindowCanvas>().CallExpertButton();
            // A call uses up one charge whether or not it succeeds.
            Assert.Equal(calls - 1, game.CallExpertAvailable);
            CallExpertWindowCanvas expert = GameHost.Live<CallExpertWindowCanvas>();
            if (expert != null) expert.RightButton();
            else GameHost.Live<GenericWindow>().OkButton(); // the call failed
            EngineLoop.Frames(1);
        }
        Assert.True(seller.Info.PcItemFakeRecognized);
        // The manager's estimate is taken from the customer info once the expert has answered.
        Assert.Equal(seller.Info.PcItemEstimatedPrice, TradeManager.Instance.EstimatedPrice);
        // The fake stamp shows in the scan details.
        Assert.True(GameHost.Live<ScanWindowCanvas>().transform.Find("ScanDetails/TimbroFake").gameObject.activeSelf);
        CloseScan();

        int price = seller.Info.Npc.FinalPrice;
        Press(TextManager.HeyThisIsFake());
        // His price becomes the fake discount applied to the price he asked before the claim.
        Assert.Equal(TradeService.GetFakeDiscountedPrice(price), seller.Info.Npc.FinalPrice);
        Assert.True(TradeManager.Instance.IdentifiedAsFake);
        Press(TextManager.LetsDeal());
        Offer(Mathf.Max(Trade.Offer, seller.Info.Npc.FinalPrice));
        Press(TextManager.Continue());
        Press(TextManager.Continue());
        // Exactly one inventory entry holds the bought item, and it is marked as counterfeit.
        Assert.True(game.Shop.InventoryList.Single(x => x.Item == seller.Info.Npc.Item).IdentifiedAsCounterfeit);
    }

    [Fact]
    public void AnExpertFiredThisMorningSpotsNoFake()
    {
        OpenShop();
        Employee expert = NPCGeneratorService.generateNewEmployee(true, game.Level, EmployeeType.EXPERT);
        ShopManager.Instance.Hire(expert, true);
        game.CallExpertAvailable = 10; // counted at the start of the day
        // Fired after the calls were counted, so charges remain but no expert is on staff.
        ShopManager.Instance.Fire(expert);
        game.Pc.Competence = 0; // the PC never sees the fake himself
        NPCAsset seller = Visit(Customer(NPCType.SELLER, npc => npc.Item.Authentic = false));
        LetsSee();

        // The call may fail: calls until the expert's window shows (the button's call throws on a fault)
        for (int tries = 0; tries < 10 && GameHost.Live<CallExpertWindowCanvas>() == null; tries++)
        {
            GameHost.Live<ScanWindowCanvas>().CallExpertButton();
            EngineLoop.Frames(1);
        }
        GameHost.Live<CallExpertWindowCanvas>().RightButton();
        EngineLoop.Frames(1);
        // The call succeeded, yet the fake stays unrecognized.
        Assert.False(seller.Info.PcItemFakeRecognized);
    }

    [Fact]
    public void CallingThePoliceOnAFakeRaisesTheReputation()
    {
        OpenShop();
        // Maximum competence gives the player the best chance to see fakes himself.
        game.Pc.Competence = PCManager.SKILL_MAXIMUM_POINTS;
        NPCAssetInfo info = null;
        // Up to twenty fresh customers until one whose info already marks the fake as recognized.
        for (int tries = 0; tries < 20 && (info == null || !info.PcItemFakeRecognized); tries++)
        {
            info = Customer(NPCType.SELLER, npc => npc.Item.Authentic = false); // the PC sees the fake with 90% probability
        }
        NPCAsset seller = Visit(info);
        int reputation = game.Reputation, cash = game.Cash;

        LetsSee();
        Assert.True(GameHost.Live<ScanWindowCanvas>().transform.Find("ScanDetails/TimbroFake").gameObject.activeSelf);
        CloseScan();
        // The label carries the suffix for a reputation change of 10, the same amount added to
        // reputation.
        Press(TextManager.HeyThisIsFakePolice() + TextManager.DialogueChoiceWithRepChange(10));
        Assert.Equal(reputation + 10, game.Reputation);

        // Confirming the end-of-trade window sends the seller away with no money changing hands.
        GameHost.Live<EndTradeWindow>().OkButton();
        EngineLoop.Frames(2);
        Assert.DoesNotContain(seller, NPCQueue.Instance.VisibleCustomerQueue);
        Assert.Equal(cash, game.Cash);
    }

    [Fact]
    public void ABuyerSpotsTheFakeHeIsOffered()
    {
        OpenShop();
        NPCAsset buyer = Visit(Customer(NPCType.BUYER, npc =>
        {
            npc.Item.Authentic = false; // the shop's item is a fake
            npc.Competence = 2; // and he is sure to see it: 0.8 + 2 x 0.1
        }));
        // No brainwash charges, so the failed trade cannot be restarted.
        game.BrainwashAvailable = 0;
        int reputation = game.Reputation, cash = game.Cash;

        LetsSee();
        CloseScan();
        Press(TextManager.LetsDeal());
        // Even his full asking price ends in no deal, because he identifies the fake.
        Offer(buyer.Info.Npc.FinalPrice);
        Assert.True(Trade.IdentifiedAsFake && Trade.NoDeal);
        // The shop's own inventory entry is marked as counterfeit as well.
        Assert.True(ShopManager.Instance.GetInventoryItem(buyer.Info.Npc.InventoryId).IdentifiedAsCounterfeit);

        Press(TextManager.Continue());
        // The reputation loss is applied once the player continues past the failed trade.
        Assert.Equal(reputation - 10, game.Reputation);
        Assert.Equal(cash, game.Cash);
        Assert.DoesNotContain(buyer, NPCQueue.Instance.VisibleCustomerQueue);
    }

    [Fact]
    public void AnEncounterDialogueLeadsToItsOutcome()
    {
        // Randal the collector comes first from day 8 (a priority encounter)
        OpenShop(8);
        // The encounter with id 2 is active by day 8.
        Assert.Equal(2, game.ActiveEncounterId);
        int items = game.Shop.InventoryList.Count, cash = game.Cash;
        // Sends ordinary customers away until the recurrent one reaches the counter.
        NPCAsset randal = Next(x => x.Npc.Type == NPCType.RECURRENT);
        Assert.Equal(EncounterNPC.RANDAL, randal.Info.Npc.EncounterNPC);
        Assert.Equal(TextManager.GetLocalizedTextByKey("encounterRandal1Dialogue4"), Speech);

        // Without charisma 2 the cash choice is not offered
        string item = TextManager.GetLocalizedTextByKey("encounterRandal1Choice6") + TextManager.DialogueChoiceWithInvChange(1, true);
        // The first two labels must be exactly the item choice, with its inventory-change suffix,
        // and the leave choice.
        Assert.Equal(new[] { item, TextManager.GetLocalizedTextByKey("encounterRandal1Choice7") }, Labels.Take(2));
        // The cash choice is absent from every label, suffix or not.
        Assert.DoesNotContain(Labels, x => x.Contains(TextManager.GetLocalizedTextByKey("encounterRandal1Choice5")));

        // The item choice adds one item, moves no cash and moves on to dialogue 5.
        Press(item);
        Assert.Equal(items + 1, game.Shop.InventoryList.Count);
        Assert.Equal(cash, game.Cash);
        Assert.Equal(5, game.ActiveDialogueId);
        Assert.Equal(TextManager.GetLocalizedTextByKey("encounterRandal1Dialogue5"), Speech);

        Press(TextManager.GetLocalizedTextByKey("encounterRandal1Choice8"));
        // The final choice records the outcome, completes encounter 2 and ends the visit.
        Assert.True(game.HasEncounterOutcome(EncounterOutcome.RANDAL_LEVEL2));
        Assert.True(game.HasCompletedEncounter(2));
        Assert.DoesNotContain(randal, NPCQueue.Instance.VisibleCustomerQueue);
    }

    [Fact]
    public void DirectEventsApplyTheirEffects()
    {
        NewGame();
        int[] cashEvents = { 1, 9, 15 }; // lottery, fine, burst pipe
        bool windowSeen = false, journalSeen = false;
        // A window event comes on 7% of the days, a journal event on 3%: new days until a cash one and a weekly cost one
        for (int day = 0; day < 5000 && !(windowSeen && journalSeen); day++)
        {
            game.IncrementDay();
            // Cash and weekly costs are taken before Initialize so the event's effect can be
            // measured.
            int cash = game.Cash, rent = game.Shop.WeeklyShopCosts();
            StartDayWindowData window = DirectEventManager.Instance.Initialize();
            // The id is found by matching the window title against the title of each listed event;
            // with no window or no match it is 0.
            int id = window == null ? 0 : cashEvents.FirstOrDefault(x => window.Title == TextManager.DirectEventTitle(new DirectEvent { Id = x }));
            if (id != 0 && !windowSeen)
            {
                windowSeen = true;
                EventEffect effect = id == 1 ? EventEffect.WIN_CASH : EventEffect.LOSE_CASH;
                // The size of the cash change stands in for ValueMax to rebuild the expected
                // description.
                int value = System.Math.Abs(game.Cash - cash);
                // Only the lottery raises cash; the fine and the burst pipe lower it.
                Assert.Equal(effect == EventEffect.WIN_CASH, game.Cash > cash);
                Assert.Equal(TextManager.GenerateEventAdDescription(new DirectEvent { Id = id, Effect = effect, ValueMax = value }), window.Description);
            }
            DirectEvent journal = DirectEventManager.Instance.JournalEvent;
            if (journal != null && journal.Effect == EventEffect.WEEKLY_COST_MOD && !journalSeen)
            {
                journalSeen = true;
                Assert.Contains(journal, game.DirectEventList);
                // A positive ValueMax must raise weekly costs and a negative one lower them.
                Assert.Equal(System.Math.Sign(journal.ValueMax), System.Math.Sign(game.Shop.WeeklyShopCosts() - rent));
                // After its Life in days has passed, the event is expected to be gone from the
                // game's list.
                for (int life = journal.Life; life > 0; life--) game.IncrementDay();
                Assert.DoesNotContain(journal, game.DirectEventList);
            }
        }
        Assert.True(windowSeen && journalSeen);
    }

    [Fact]
    public void TradeServiceAcceptsCountersMakesALastCallOrWalksAway()
    {
        NewGame();
        // Charisma 0 keeps the thresholds at the plain 20% set by Negotiation.
        game.Pc.Charisma = 0;

        // Accepted: what the customer wants, or better
        TradeService trade = Negotiation(NPCType.SELLER, false);
        trade.counterOffer(1000);
        Assert.True(trade.Trade.Deal);
        Assert.Equal(1000, trade.Trade.Offer);
        trade = Negotiation(NPCType.BUYER, false);
        trade.counterOffer(900);
        Assert.True(trade.Trade.Deal);
        Assert.Equal(900, trade.Trade.Offer);

        // Countered: beyond his threshold a patient customer moves only 5% from his offer at the first round
        trade = Negotiation(NPCType.SELLER, false);
        // 500 is below the seller threshold of 800, so he is outraged and counters at 1000 less
        // 5%, which is 950, rounded.
        trade.counterOffer(500);
        Assert.False(trade.Trade.Deal || trade.Trade.NoDeal || trade.Trade.LastCall);
        Assert.True(trade.Trade.WtfAreUKiddingMe);
        Assert.Equal(Utils.GetPriceRoundedByIncrement(950), trade.Trade.Offer);
        trade = Negotiation(NPCType.BUYER, false);
        // 2000 is above the buyer threshold of 1200, so he counters at 1000 plus 5%, which is
        // 1050, rounded.
        trade.counterOffer(2000);
        Assert.False(trade.Trade.Deal || trade.Trade.NoDeal || trade.Trade.LastCall);
        Assert.Equal(Utils.GetPriceRoundedByIncrement(1050), trade.Trade.Offer);

        // Last call: offers at his threshold never convince an impatient seller, who makes his last call by the
        // third round (20% + 30% a round); then he walks away one time in ten, else he names his final price
        int walkAways = 0, finalOffers = 0;
        // Two hundred runs, because whether he walks away or names a final price is random.
        for (int i = 0; i < 200; i++)
        {
            trade = Negotiation(NPCType.SELLER, true);
            for (int round = 0; round < 3 && !trade.Trade.LastCall; round++)
            {
                // 800 is exactly the seller's threshold, and it is never accepted here.
                trade.counterOffer(800);
                Assert.False(trade.Trade.Deal);
            }
            Assert.True(trade.Trade.LastCall);
            if (trade.Trade.NoDeal)
            {
                walkAways++;
                continue;
            }
            finalOffers++;
            // His final price lies strictly between the threshold and his asking price, within 810
            // to 990.
            Assert.InRange(trade.Trade.Offer, 810, 990);
            int offer = trade.Trade.Offer;
            // Once he has named his final price, a further offer changes nothing and does not end
            // the trade.
            trade.counterOffer(900); // no more haggling
            Assert.Equal(offer, trade.Trade.Offer);
            Assert.False(trade.Trade.Deal || trade.Trade.NoDeal);
        }
        // With a one-in-ten walk-away chance over 200 runs, there should be some walk-aways and
        // far more final prices.
        Assert.True(walkAways > 0 && finalOffers > walkAways);
    }

    [Fact]
    public void DialogueChoicesAreOfferedOnlyWhenTheirConditionHolds()
    {
        NewGame();
        System.Func<DialogueChoiceConditionKey, string, bool> verified = EncounterService.IsDialogueChoiceConditionVerified;
        // HAS_CASH holds at exactly the current cash and fails at one more, so it means at least
        // that amount.
        Assert.True(verified(DialogueChoiceConditionKey.HAS_CASH, game.Cash.ToString()));
        Assert.False(verified(DialogueChoiceConditionKey.HAS_CASH, (game.Cash + 1).ToString()));

        game.Pc.Charisma = 2;
        // HAS_CHARISMA also means at least the given level.
        Assert.True(verified(DialogueChoiceConditionKey.HAS_CHARISMA, "2"));
        Assert.False(verified(DialogueChoiceConditionKey.HAS_CHARISMA, "3"));

        game.BrainwashAvailable = 0;
        // The brainwash condition takes no parameter and depends only on remaining charges.
        Assert.False(verified(DialogueChoiceConditionKey.HAS_BRAINWASHER_POWER, null));
        game.BrainwashAvailable = 1;
        Assert.True(verified(DialogueChoiceConditionKey.HAS_BRAINWASHER_POWER, null));

        // Outcome conditions take the outcome's name; NOT_OUTCOME is always the opposite of
        // OUTCOME.
        Assert.False(verified(DialogueChoiceConditionKey.OUTCOME, "MAFIA1_OK"));
        Assert.True(verified(DialogueChoiceConditionKey.NOT_OUTCOME, "MAFIA1_OK"));
        game.AddEncounterOuctome(EncounterOutcome.MAFIA1_OK);
        Assert.True(verified(DialogueChoiceConditionKey.OUTCOME, "MAFIA1_OK"));
        Assert.False(verified(DialogueChoiceConditionKey.NOT_OUTCOME, "MAFIA1_OK"));

        // A large negative change puts reputation at the criminal level, which fails a minimum of
        // dishonest.
        GameManager.Instance.ChangeReputation(-1000); // criminal
        Assert.True(verified(DialogueChoiceConditionKey.REPUTATION_MAX, "CRIMINAL"));
        Assert.False(verified(DialogueChoiceConditionKey.REPUTATION_MIN, "DISHONEST"));
        GameManager.Instance.ChangeReputation(1000); // respectable
        Assert.True(verified(DialogueChoiceConditionKey.REPUTATION_MIN, "RESPECTABLE"));
        Assert.False(verified(DialogueChoiceConditionKey.REPUTATION_MAX, "HONEST"));

        int items = game.Shop.InventoryList.Count;
        // With the parameter equal to the inventory size, HAS_ITEM holds and HAS_NOT_ITEM fails;
        // HAS_NOT_ITEM holds at one more.
        Assert.True(verified(DialogueChoiceConditionKey.HAS_ITEM, items.ToString()));
        Assert.False(verified(DialogueChoiceConditionKey.HAS_NOT_ITEM, items.ToString()));
        Assert.True(verified(DialogueChoiceConditionKey.HAS_NOT_ITEM, (items + 1).ToString()));

        Assert.False(verified(DialogueChoiceConditionKey.IS_PREMIUM, null)); // the lite build
    }
}
