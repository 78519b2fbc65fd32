/*
 * Runs the day's customer line: it builds or reloads the ordered list of customer data, keeps a
 * shorter list of spawned customer objects parented under this object, and moves customers from
 * one list to the other by matching Id. Update spawns the next customer who has no object yet when
 * slots 3 and 4 are both free, and ends the day once the active queue has no spawned customers
 * left. The customer at position 0 leaves through ExecuteNextPlease or goes to the back through
 * GoBackInQueue, and each removal saves the remaining list to the game. InitializeFirstNPC sets up
 * the speech balloon, the item view and the trade for a new front customer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NPCQueue : MonoBehaviour {

    /// <summary>
    /// Ordered data for every customer still due today, front first; this is the list saved to the
    /// game, and spawned objects are matched to its entries by Id. GoBackInQueue briefly holds the
    /// front entry twice until NextPlease removes the first copy.
    /// </summary>
    [SerializeField] private List<NPCAssetInfo> totalCustomerQueue = new List<NPCAssetInfo>();

    /// <summary>
    /// Spawned customer objects in creation order; index 0 is treated as the customer being served
    /// by NextPlease, GoBackInQueue and IsFirstCustomerBuyingThisItem.
    /// </summary>
    [SerializeField] private List<NPCAsset> visibleCustomerQueue = new List<NPCAsset>();

    /// <summary>
    /// Set in Awake, so Instance returns the most recently awakened queue.
    /// </summary>
    private static NPCQueue instance;
    private AudioSource sfx;
    [SerializeField] private GameObject npcAssetPrefab, endTradeWindowPrefab;

    [SerializeField] private Sprite neutralBaloon;
    [SerializeField] private Sprite buyerSellerBaloon;

    // Finestra di conclusione della trattativa e le sue componenti
    private GameObject endTradeWindow;

    // Componenti della finestra del fumetto
    private GameObject baloonPanel;
    private GameObject baloonBuyerSeller;
    private GameObject baloonCornice;

    /// <summary>
    /// Set by PrintOnEndTradeWindow and read or changed by other code through DoNextPlease; this
    /// class does not act on it.
    /// </summary>
    private bool doNextPlease = false;

    /// <summary>
    /// True from the end of Initialize until the day ends; it keeps Update idle before setup and
    /// makes GoToEndDay run once.
    /// </summary>
    private bool active = false;

    /// <summary>
    /// Exposed through EncounterIdToTest; this class does not read it itself.
    /// </summary>
    [SerializeField] private int encounterIdToTest = -1;

    [SerializeField] private bool encountersEveryDay;

    /// <summary>
    /// NPCBaloon.Instance must already be set when this runs, because the balloon parts are looked
    /// up under it by child name; if a child is missing, Find returns null and the .gameObject
    /// access throws.
    /// </summary>
    private void Awake() {
        instance = this;
        sfx = GetComponent<AudioSource>();

        // Il Baloon Cornice è come gli altri 3 oggetti figli del CanvasFumetto, quindi trovo il riferimento per realizzare il cambio colore
        baloonPanel = NPCBaloon.Instance.transform.Find("Panel").gameObject;
        baloonBuyerSeller = NPCBaloon.Instance.transform.Find("BuyerSeller").gameObject;
        baloonCornice = NPCBaloon.Instance.transform.Find("CorniceFumetto").gameObject;
    }

    public static NPCQueue Instance { get { return instance; } }

    /// <summary>
    /// When the active queue has no spawned customers, the day ends. Otherwise, while data entries
    /// outnumber spawned objects and slots 3 and 4 are both free, the next customer is brought in.
    /// A day with no customers ends on the first frame after Initialize.
    /// </summary>
    void Update() {
        if (active && visibleCustomerQueue.Count == 0) {
            active = false;
            // Hide inventory button
        	FindObjectOfType<TableGameInfo>().SetInventoryButton(false);
            MainGameDirector.Instance.GoToEndDay(); 
        } else if(active && this.totalCustomerQueue.Count > this.visibleCustomerQueue.Count && GetNPCAssetInPosition(3) == null && GetNPCAssetInPosition(4) == null) {
            this.NextEnter();
        }
    }

    /// <summary>
    /// With load false a new day is generated and saved; with load true the saved list is reused.
    /// In both cases the first customer is spawned if there is one, and the queue becomes active.
    /// </summary>
    public void Initialize(bool load) {
        if(!load) { // new day
            this.totalCustomerQueue.Clear();
            this.visibleCustomerQueue.Clear();
            GameManager.Instance.ResetEncounterValues();
            int numOfCustomers = NPCGeneratorService.GenerateCustomersQueueLength(GameManager.Instance.Game.Shop.BaseShop.MaximumQueueSize,GameManager.Instance.Game.Shop.InventoryList,PCManager.Instance.GetCustomerBonusByLuck(), GameManager.Instance.GetDirectEventQueueModifierPercentage());
            Encounter generatedEncounter = EncounterService.GenerateEncounter();
            NPCAssetInfo encounterNpcInfo = null;
            // -1 never equals the loop counter, so with no encounter every slot gets a generated
            // customer.
            int encounterIndex = -1;
            if(generatedEncounter != null) {
                GameManager.Instance.SetEncounterValues(generatedEncounter);
                encounterNpcInfo = EncounterNPCMethods.getNPCAssetInfo(generatedEncounter.NpcKey);
                // The encounter customer is counted on top of the generated ones and its slot is
                // drawn from the enlarged count; with 5 generated customers the loop runs 6 times
                // and puts the encounter customer at encounterIndex.
                numOfCustomers++;
                encounterIndex = Utils.getRandomIndexForList(numOfCustomers);
            }
            for(int i=0; i<numOfCustomers; ++i) {
                if(i == encounterIndex) {
                    this.totalCustomerQueue.Add(encounterNpcInfo);
                } else {
                    NPC generatedNpc = NPCGeneratorService.generateNewNPC(GameManager.Instance.Game.Level);
                    NPCAssetInfo newNpcAssetInfo = new NPCAssetInfo(generatedNpc, true);
                    NPCRenderer.Instance.setSpritePositions(newNpcAssetInfo.Npc);
                    this.totalCustomerQueue.Add(newNpcAssetInfo);
                }
            }
            // ToList copies the list itself but the entries are shared, so later edits to an
            // entry's data reach the saved list.
            GameManager.Instance.Game.NpcAssetInfoList = this.totalCustomerQueue.ToList();
            GameManager.Instance.Game.GameStats.IncrementPeople(this.totalCustomerQueue.Count);
            GameManager.Instance.SaveGame();
        } else { // loaded game
            this.totalCustomerQueue = GameManager.Instance.Game.NpcAssetInfoList.ToList();
            foreach(NPCAssetInfo npcInfo in this.totalCustomerQueue) {
                // Spawning and removal match entries by Id, so saved entries without one get a
                // fresh Guid before anything is spawned.
                if(string.IsNullOrEmpty(npcInfo.Id)) {
                    npcInfo.Id = Guid.NewGuid().ToString("D");
                }
            }
        }

        if (this.totalCustomerQueue.Count > 0)
            this.CreateFirstNPC();

        active = true;
    }

    /// <summary>
    /// With SkipQueue on, up to four customers are spawned at once and passed indexes 0 to 3
    /// through SkipQueueTo. Otherwise only the first is spawned, flagged as first and walked in,
    /// and the rest follow through Update.
    /// </summary>
    private void CreateFirstNPC() {
        Utils.PlayEffectAudioSource(this.sfx);
        if (OptionsService.SkipQueue) {
            for (int i=0; i< Mathf.Min(this.totalCustomerQueue.Count, 4);i++) {
                NPCAsset npcAsset = this.CreateNPCAsset(this.totalCustomerQueue.ElementAt(i));
                npcAsset.SkipQueueTo(i);
            }
        } else {
            NPCAsset npcAsset = this.CreateNPCAsset(this.totalCustomerQueue.ElementAt(0));
            npcAsset.ImFirst = true;
            npcAsset.EnterShop();
        }
    }

    /// <summary>
    /// The prefab is instantiated under this object with its local layout kept. Registering it in
    /// the visible list makes it count as spawned and puts it in reach of the KillFirst broadcast.
    /// </summary>
    public NPCAsset CreateNPCAsset(NPCAssetInfo info) {
        GameObject newNPCGameObject = UnityEngine.Object.Instantiate(this.npcAssetPrefab);
        NPCAsset newNPCAsset = newNPCGameObject.GetComponent<NPCAsset>();
        newNPCGameObject.transform.SetParent(this.transform, false);
        newNPCAsset.Inizialize(info);
        this.visibleCustomerQueue.Add(newNPCAsset);
        return newNPCAsset;
    }

    /// <summary>
    /// A customer may advance from position only when no spawned customer holds position - 1.
    /// </summary>
    public bool CanIGo(int position) {
        if (GetNPCAssetInPosition(position - 1) != null)
            return false;

        return true;
    }

    /// <summary>
    /// Position 5 stands for the spawn point: the lookup creates the next customer, who then walks
    /// in.
    /// </summary>
    public void NextEnter() {
        NPCAsset npcAsset = this.GetNPCAssetInPosition(5);
        if (npcAsset != null) {
            Utils.PlayEffectAudioSource(this.sfx);
            npcAsset.EnterShop();
        }
    }

    /// <summary>
    /// Position 5 is a spawn, not a lookup. If data entries outnumber spawned objects, it creates
    /// and returns the first entry whose Id has no spawned object; with total [A, B, C] and A, B
    /// spawned, C is created. If every Id already has an object although the counts differ, a
    /// repeated Id in the total list is the cause, so this is reported and null is returned. Other
    /// positions search spawned customers by ActualPosition and return null when the slot is empty.
    /// </summary>
    private NPCAsset GetNPCAssetInPosition(int position) {
        if (position == 5) { 
            if (this.totalCustomerQueue.Count > this.visibleCustomerQueue.Count) { // search creation position
                for (int i = 0; i < this.totalCustomerQueue.Count; i++) {
                    try {
                        NPCAssetInfo npcInfo = this.totalCustomerQueue.ElementAt(i);
                        if (!this.visibleCustomerQueue.Exists(x => x.Info.Id == npcInfo.Id)) {
                            return CreateNPCAsset(npcInfo);
                        }
                    } catch (Exception ex) {
                        Debug.LogException(ex);
                        AnalyticsService.ReportError("CLONI_EX", ex.Message);
                    }
                }
                string contextInfo = "Tot: " + (this.totalCustomerQueue != null ? "" + this.totalCustomerQueue.Count : "null") + ", vis:" + (this.visibleCustomerQueue != null ? "" + this.visibleCustomerQueue.Count : "null");
                Debug.LogError("Warning! Queue can be affected by clones #1 - " + contextInfo);
                AnalyticsService.ReportError("CLONI", contextInfo);
                return null;
            }
            return null;
        } else {
            for (int i = 0; i < this.visibleCustomerQueue.Count; i++) {
                if (this.visibleCustomerQueue.ElementAt(i).ActualPosition == position)
                    return this.visibleCustomerQueue.ElementAt(i);
            }
            return null;
        }
    }

    /// <summary>
    /// Sends the served customer to the back: the entry is appended again, then NextPlease removes
    /// the first copy. With total [A, B, C] and A served, the list becomes [A, B, C, A] and then
    /// [B, C, A].
    /// </summary>
    public void GoBackInQueue() {
        if (this.GetNPCAssetInPosition(0) == null)
            return;

        // Normally the served customer is the first data entry. Otherwise the served customer's
        // entry is found by Id and that entry is appended.
        if (this.totalCustomerQueue.ElementAt(0).Id == this.visibleCustomerQueue.ElementAt(0).Info.Id) { // normal case
            this.totalCustomerQueue.Add(this.totalCustomerQueue.ElementAt(0));
        } else {
            string contextInfo = "Tot: " + (this.totalCustomerQueue != null ? "" + this.totalCustomerQueue.Count : "null") + ", vis:" + (this.visibleCustomerQueue != null ? "" + this.visibleCustomerQueue.Count : "null");
            Debug.LogError("Warning! Queue not aligned, clones #3 - go back in queue - " + contextInfo);
            AnalyticsService.ReportError("CLONI3", contextInfo);
            for (int i = 0; i < this.totalCustomerQueue.Count; i++) {
                try {
                    NPCAssetInfo npcInfo = this.totalCustomerQueue.ElementAt(i);
                    if (npcInfo.Id == this.visibleCustomerQueue.ElementAt(0).Info.Id) {
                        this.totalCustomerQueue.Add(npcInfo);
                        AnalyticsService.ReportError("CLONI3_COR", "I=" + i + ";" + contextInfo);
                        break;
                    }
                } catch (Exception ex) {
                    Debug.LogException(ex);
                    AnalyticsService.ReportError("CLONI3_EX", ex.Message);
                }
            }
        }
        this.ExecuteNextPlease();

    }

    /// <summary>
    /// Trade controls are cleared before the front customer is removed.
    /// </summary>
    public void ExecuteNextPlease() {
        this.ResetTradeControls();
        this.NextPlease();
    }

    public void ResetTradeControls() {
        NPCBaloon.Instance.SetAllScanControls(false);
        // An object named ItemDetails must exist in the scene, or this line throws.
        GameObject.Find("ItemDetails").GetComponent<ItemDetails>().SetPaperMoveOutOn();
    }

    /// <summary>
    /// Nothing happens without a customer at position 0. The data entry is removed and the
    /// remaining list saved before the spawned entry is dropped, because the removal matches
    /// visible index 0 by Id. KillFirst is broadcast to this object and its children, which include
    /// every spawned customer.
    /// </summary>
    private void NextPlease() {
        if (this.GetNPCAssetInPosition(0) == null)
            return;
        
        RemoveFirstVisibleCustomerFromTotalQueue();

        GameManager.Instance.Game.NpcAssetInfoList = this.totalCustomerQueue.ToList();
        GameManager.Instance.SaveGame(false);

        this.visibleCustomerQueue.RemoveAt(0);
        gameObject.BroadcastMessage("KillFirst");
        NPCBaloon.Instance.PopOut();
        NPCBaloon.Instance.ResetAllButtons();
        GameObject.Find("ItemAsset").GetComponent<ItemAsset>().Reset();
    }

    /// <summary>
    /// Styles the balloon for the customer type, shows it, and prepares the trade. A buyer whose
    /// wanted inventory item no longer exists gets another sellable item; if the shop has none, or
    /// the reassignment throws, the customer is shown as already sold and no speech or trade
    /// starts. Unknown types are logged and still go through the rest.
    /// </summary>
    public void InitializeFirstNPC(NPCAsset newNPCAsset) {
        switch (newNPCAsset.Info.Npc.Type) {
            case NPCType.BUYER:
                this.baloonPanel.GetComponent<Image>().sprite = this.buyerSellerBaloon;
                this.baloonBuyerSeller.GetComponent<Text>().text = TextManager.GetBuyerSeller(newNPCAsset.Info.Npc.Type);
                this.baloonCornice.GetComponent<Image>().color = TextManager.GREEN_TEXT_COLOR;
                break;

            case NPCType.SELLER:
                this.baloonPanel.GetComponent<Image>().sprite = this.buyerSellerBaloon;
                this.baloonBuyerSeller.GetComponent<Text>().text = TextManager.GetBuyerSeller(newNPCAsset.Info.Npc.Type);
                this.baloonCornice.GetComponent<Image>().color = TextManager.RED_TEXT_COLOR;
                break;

            case NPCType.RECURRENT:
                this.baloonPanel.GetComponent<Image>().sprite = this.neutralBaloon;
                this.baloonBuyerSeller.GetComponent<Text>().text = newNPCAsset.Info.Npc.Generality.Name;
                this.baloonCornice.GetComponent<Image>().color = TextManager.RECURRENT_TEXT_COLOR;
                break;

            default:
                Debug.LogError("Tipo cliente non riconosciuto" + newNPCAsset.Info.Npc.Type.ToString());
                break;
        }

        NPCBaloon.Instance.PopIn();
        if (newNPCAsset.Info.Npc.Type != NPCType.RECURRENT) { // item window                
            if (newNPCAsset.Info.Npc.Type == NPCType.BUYER 
                && ShopManager.Instance.GetInventoryItem(newNPCAsset.Info.Npc.InventoryId) == null) {
                if(!ShopManager.Instance.HasSellableItemInInventory()) {
                    NPCBaloon.Instance.AlreadySold(newNPCAsset.Info.Npc);
                    return;
                } else {
                    // lo setto da item presente, così qui non ci va più, poi ci vado se ho un errore
                    try {
                        this.ResetToBuyAnotherItem(newNPCAsset.Info);
                    } catch (Exception ex) {
                        Debug.LogException(ex);
                        NPCBaloon.Instance.AlreadySold(newNPCAsset.Info.Npc);
                        return;
                    }
                }
            }

            GameObject.Find("ItemDetails").GetComponent<ItemDetails>().ShowItem(newNPCAsset.Info);

            // The inventory lookup is repeated after a possible reassignment, so it checks the
            // item the buyer wants now.
            if (newNPCAsset.Info.Npc.Type == NPCType.BUYER &&
                ShopManager.Instance.GetInventoryItem(newNPCAsset.Info.Npc.InventoryId).IdentifiedAsCounterfeit &&
                !OptionsService.IsTutorialTipHidden(TutorialTip.SELL_FAKE))
            {
                GameObject tutorialObj = UnityEngine.Object.Instantiate(AssetBundleManager.Instance.GetTutorialWindow()) ;
                tutorialObj.GetComponent<TutorialWindowCanvas>().Initialize(TutorialTip.SELL_FAKE, true);
            }
        }

        this.SpeechStart(newNPCAsset);
    }

    /// <summary>
    /// The customer data is changed in place, and it is the same object held in the total list, so
    /// the new item is saved with the next queue save. The estimated price comes from the item's
    /// final price, greed and competence; the customer's final price comes from that estimate and
    /// the collector value.
    /// </summary>
    private void ResetToBuyAnotherItem(NPCAssetInfo npcAssetInfo) {
        InventoryItem randomItem = ShopManager.Instance.GetRandomSellableItem();

        if (randomItem == null) {
            // Caught in InitializeFirstNPC, which then shows the customer as already sold.
            throw new Exception("No sellable items");
        }

        npcAssetInfo.Npc.Item = randomItem.Item;
        npcAssetInfo.Npc.InventoryId = randomItem.Id;
        npcAssetInfo.Npc.EstimatedPrice = NPCGeneratorService.CalculateEstimatedPrice(false, npcAssetInfo.Npc.Item.FinalPrice, npcAssetInfo.Npc.Greed, npcAssetInfo.Npc.Competence);
        npcAssetInfo.Npc.FinalPrice = NPCGeneratorService.CalculateFinalPrice(false, npcAssetInfo.Npc.EstimatedPrice, npcAssetInfo.Npc.Collector);
        npcAssetInfo.AssignItemParametersForPlayer();
        npcAssetInfo.ResetNpcStartingSpeech();
    }

    /// <summary>
    /// Non-recurrent customers start a trade; recurrent ones instead get their tutorial tip when it
    /// is not hidden. The presentation speech plays in both cases.
    /// </summary>
    public void SpeechStart(NPCAsset npcAsset) {
        if (npcAsset.Info.Npc.Type != NPCType.RECURRENT) {
            TradeManager.Instance.Initialize(npcAsset);
        } else if(!OptionsService.IsTutorialTipHidden(TutorialTip.RECURRENT)) {
            GameObject tutorialObj = UnityEngine.Object.Instantiate(AssetBundleManager.Instance.GetTutorialWindow()) ;
            tutorialObj.GetComponent<TutorialWindowCanvas>().Initialize(TutorialTip.RECURRENT, true);
        }

        NPCBaloon.Instance.PresentationSpeech(npcAsset);
    }

    /// <summary>
    /// Saves the queue without the front customer but leaves the in-memory list unchanged until
    /// NextPlease, so after a reload that customer is gone. The list must not be empty, because
    /// RemoveAt(0) would throw.
    /// </summary>
    public void LetsDealEffectOnQueue() {
        List<NPCAssetInfo> newQueue = this.totalCustomerQueue.ToList();

        newQueue.RemoveAt(0);
        GameManager.Instance.Game.NpcAssetInfoList = newQueue;
        GameManager.Instance.SaveGame(false);
    }

    /// <summary>
    /// Both lists must be non-empty. If index 0 does not match, the served customer's entry is
    /// found by Id and removed from wherever it is; if it is not found, this is only logged and the
    /// list stays unchanged.
    /// </summary>
    private void RemoveFirstVisibleCustomerFromTotalQueue() {
        if (this.totalCustomerQueue.ElementAt(0).Id == this.visibleCustomerQueue.ElementAt(0).Info.Id) { // normal case
            this.totalCustomerQueue.RemoveAt(0);
        } else {
            string contextInfo = "Tot: " + (this.totalCustomerQueue != null ? "" + this.totalCustomerQueue.Count : "null") + ", vis:" + (this.visibleCustomerQueue != null ? "" + this.visibleCustomerQueue.Count : "null");
            Debug.LogError("Warning! Queue not aligned, clones #2 - " + contextInfo);
            AnalyticsService.ReportError("CLONI2", contextInfo);
            try {
                int index = this.totalCustomerQueue.FindIndex(x => x.Id == visibleCustomerQueue.ElementAt(0).Info.Id);
                if(index > -1) {
                    this.totalCustomerQueue.RemoveAt(index);
                } else {
                    Debug.LogError("Istanza del cliente 0 di visible non trovata in total");
                    AnalyticsService.ReportError("CLONI2_IDX", contextInfo);
                }
            } catch (Exception ex) {
                Debug.LogException(ex);
                AnalyticsService.ReportError("CLONI2_EX", ex.Message);
            }
        }
    }

    /// <summary>
    /// Needs at least one spawned customer; the result is true only for a buyer whose target
    /// inventory Id equals the item's Id.
    /// </summary>
    public bool IsFirstCustomerBuyingThisItem(InventoryItem item) {
        NPC firstNpc = this.visibleCustomerQueue.ElementAt(0).Info.Npc;
        return firstNpc.Type == NPCType.BUYER && item.Id.Equals(firstNpc.InventoryId);
    }

    /// <summary>
    /// The flag is stored for later reading through DoNextPlease; the title and description texts
    /// are found by fixed paths under GenericWindow.
    /// </summary>
    public void PrintOnEndTradeWindow(string title, string description, bool nextPlease = true) {
        doNextPlease = nextPlease;
        this.endTradeWindow = UnityEngine.Object.Instantiate(this.endTradeWindowPrefab) ;
        Text endTradeTitle = this.endTradeWindow.transform.Find("GenericWindow/EndTradeTitle").GetComponent<Text>();
        endTradeTitle.text = title;
        Text endTradeDescription = this.endTradeWindow.transform.Find("GenericWindow/EndTradeDescription").GetComponent<Text>();
        endTradeDescription.text = description;
    }

    public bool DoNextPlease { get { return doNextPlease; } set { doNextPlease = value; } }

    public List<NPCAsset> VisibleCustomerQueue { get { return visibleCustomerQueue; } }
    public List<NPCAssetInfo> TotalCustomerQueue {
        get {
           return totalCustomerQueue;
        }
        // Replaces the list reference only; spawned objects are not updated to match.
        set {
            totalCustomerQueue = value;
        }
    }

    public int EncounterIdToTest {
        get {
            return encounterIdToTest;
        }
        set {
            encounterIdToTest = value;
        }
    }

    public bool EncountersEveryDay {
        get {
            return encountersEveryDay;
        }
        set {
            encountersEveryDay = value;
        }
    }
}
