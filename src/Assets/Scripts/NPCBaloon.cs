/*
 * Runs the customer's speech balloon and its three answer buttons. PopButton stores a method name,
 * or for recurrent characters a dialogue choice id, in each button slot; ButtonPressed invokes
 * that method or resolves that choice. Ordinary customers move through PresentationSpeech,
 * LetsSee, ExitLetsSeeWindow and LetsDeal into negotiation, and SetFinalSpeech with
 * TapToContinueSuspance ends it. Recurrent characters step through encounter dialogues until a
 * choice has no next dialogue. The buttonPressed flag blocks presses until a newly popped button
 * finishes animating.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NPCBaloon : MonoBehaviour
{
    #region singleton
    /// <summary>
    /// Assigned in Awake, so the most recently awakened balloon is the one returned.
    /// </summary>
    private static NPCBaloon instance;
    public static NPCBaloon Instance { get { return instance; } }
    #endregion

    private AudioSource sfx;
    [SerializeField] private AudioClip button;
    [SerializeField] private GameObject brainwasherCanvas;

    public GameObject itemDetailsWindowPrefab;
    private Text npcSpeech;
    private string finalSpeech;
    /// <summary>
    /// Lets TapToContinueSuspance tell its first tap, which reveals finalSpeech, from its second,
    /// which executes the trade result. SetFinalSpeech resets it.
    /// </summary>
    private bool alreadyTapped;
    private bool showButtonNow;
    private bool isPresentationSpeech;
    private bool isNegotiationTime;
    private TradeControls tradeControls;
    private GameObject npcBaloonButtons;
    private GameObject button0Asset;
    private GameObject button1Asset;
    private GameObject button2Asset;

    private NPCBaloonButton button0;
    private NPCBaloonButton button1;
    private NPCBaloonButton button2;

    /// <summary>
    /// One slot per button position 0 to 2. Each holds either a method name for Invoke or, for
    /// recurrent characters, a choice id as text for int.Parse.
    /// </summary>
    private string[] buttons = new string[3];

    private Animator baloonAnimator;

    /// <summary>
    /// Set on the first press and cleared when IEPopButton sees a popped button finish, or directly
    /// by LetsDeal's early returns. While it is true, ButtonPressed ignores every press.
    /// </summary>
    private bool buttonPressed;

    private DialogueChoice selectedChoice;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The text, button and animator references are filled here rather than in Awake, so any method
    /// that pops buttons depends on Start having run.
    /// </summary>
    void Start()
    {
        npcSpeech = transform.Find("Text").GetComponent<Text>();
        tradeControls = FindObjectOfType<TradeControls>();
        npcBaloonButtons=GameObject.Find("NPCBaloonButtons");
        button0Asset = npcBaloonButtons.transform.Find("Button0").gameObject;
        button1Asset = npcBaloonButtons.transform.Find("Button1").gameObject;
        button2Asset = npcBaloonButtons.transform.Find("Button2").gameObject;

        button0 = button0Asset.GetComponent<NPCBaloonButton>();
        button1 = button1Asset.GetComponent<NPCBaloonButton>();
        button2 = button2Asset.GetComponent<NPCBaloonButton>();
       
        baloonAnimator = gameObject.GetComponent<Animator>();
        sfx = GetComponent<AudioSource>();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Plays the click sound and pops out every visible button before dispatching. For a
    /// non-recurrent front customer, the slot string is a method name run at once through Unity's
    /// Invoke, which also reaches private handlers such as ItsAFake. For a recurrent one, the
    /// string is parsed as a choice id.
    /// </summary>
    public void ButtonPressed(int buttonNumber)
    {
        if (!buttonPressed)
        {
            buttonPressed = true;
            PlayButtonSound();
            ResetAllButtons();

            // The visible queue must have a customer at the front, because ElementAt(0) throws on
            // an empty sequence.
            if (NPCQueue.Instance.VisibleCustomerQueue.ElementAt(0).Info.Npc.Type != NPCType.RECURRENT)
            {
                Invoke(buttons[buttonNumber], 0);

            } else
            {
                ParseButtonPressedForBrainwash(buttonNumber);
            }
        }
        
    }

    /// <summary>
    /// Finds the choice by chaining the saved active encounter id, the saved active dialogue id and
    /// the id stored in the pressed slot; for example, slot text "7" selects choice 7 of the active
    /// dialogue. The choice is kept in selectedChoice for ButtonPressedForEncounters. Only the
    /// brainwash-consuming effect triggers the flash.
    /// </summary>
    private void ParseButtonPressedForBrainwash(int buttonNumber)
    {
        selectedChoice = DatabaseManager.Instance.GetDataService()
            .FindEncounter(GameManager.Instance.Game.ActiveEncounterId)
            .GetDialogue(GameManager.Instance.Game.ActiveDialogueId)
            .GetChoice(int.Parse(buttons[buttonNumber]));

        if(selectedChoice.EffectKey == DialogueChoiceEffectKey.CONSUME_BRAINWASH)
        {
            BrainwasherFlashEffect();
        }

        ButtonPressedForEncounters();
    }

    /// <summary>
    /// The effect is resolved before the next dialogue is displayed, so any changes it makes are
    /// already applied when the new text and choices are built.
    /// </summary>
    public void ButtonPressedForEncounters()
    {
        EncounterService.ResolveDialogueEffect(selectedChoice.EffectKey, selectedChoice.EffectValue);

        //automatically open the next dialogue if it exists. If it doesn't, user is done with dialogue(s), close it 
        if(selectedChoice.NextDialogueId != -1)
        {
            // PresentationSpeech reads ActiveDialogueId to pick the dialogue, so the id has to be
            // updated before that call.
            GameManager.Instance.Game.ActiveDialogueId = selectedChoice.NextDialogueId;
            GameManager.Instance.SaveGame(false);

            PresentationSpeech(NPCQueue.Instance.VisibleCustomerQueue.ElementAt(0));
        } else
        {
            NPCQueue.Instance.ExecuteNextPlease();
        }
    }

    /// <summary>
    /// Ordinary customers get their starting speech, a Let's see button plus later or
    /// not-interested buttons, and enabled scan controls. Recurrent characters get the active
    /// dialogue's text and choices. An encounter or dialogue id of -1, or a dialogue missing from
    /// the encounter, logs an error and dismisses the customer through LetsNotDeal.
    /// </summary>
    public void PresentationSpeech(NPCAsset npcAsset)
    {
        if (npcAsset.Info.Npc.Type != NPCType.RECURRENT) 
        {
            isPresentationSpeech = true;
            isNegotiationTime = false;

            npcSpeech.text = npcAsset.Info.NpcStartingSpeech;
            
            PopButton(button0Asset, TextManager.LetsSee(), "LetsSee");

            PopLaterGoAwayButtons();

            SetAllScanControls(true);
        } else
        {
            if(GameManager.Instance.Game.ActiveEncounterId == -1 || GameManager.Instance.Game.ActiveDialogueId == -1)
            {
                Debug.LogError("Active encounters values not set for recurrent character!");

                LetsNotDeal();

                return;
            }

            isPresentationSpeech = false;

            Dialogue activeDialogue = DatabaseManager.Instance.GetDataService()
                .FindEncounter(GameManager.Instance.Game.ActiveEncounterId)
                .GetDialogue(GameManager.Instance.Game.ActiveDialogueId);

            if (activeDialogue != null)
            {
                npcSpeech.text = TextManager.GetLocalizedTextByKey(activeDialogue.BaloonTextKey);

                PopDialogueButtons(activeDialogue.ChoiceList);
            } else
            {
                Debug.LogError("Active dialogue ID " + GameManager.Instance.Game.ActiveDialogueId + " does not belong to the active encounter " + GameManager.Instance.Game.ActiveEncounterId + "!");

                LetsNotDeal();

                return;
            }
        }
    }

    private void PopDialogueButtons(List<DialogueChoice> buttonsList)
    {
        StartCoroutine(IEPopDialogueButtons(buttonsList));
    }

    /// <summary>
    /// Waits until no button is mid-animation (all three pop bools false), so the new buttons don't
    /// collide with the pop-outs started by ResetAllButtons.
    /// </summary>
    private IEnumerator IEPopDialogueButtons(List<DialogueChoice> buttonsList)
    {
        yield return new WaitUntil(() => button0Asset.GetComponent<Animator>().GetBool("pop") == false &&
            button1Asset.GetComponent<Animator>().GetBool("pop") == false &&
            button2Asset.GetComponent<Animator>().GetBool("pop") == false);

        // Only choices whose conditions hold are shown, packed into positions from 0; if two of
        // three choices pass, they use buttons 0 and 1.
        List <DialogueChoice> dcList = buttonsList.FindAll(x =>
        EncounterService.IsDialogueChoiceConditionVerified(x.ConditionKey, x.ConditionValue));

        for (int i = 0; i < dcList.Count; i++)
        {
            DialogueChoice dc = dcList.ElementAt(i);

            PopButton(GetButtonByPosition(i), ParseDialogueChoiceText(dc), dc.Id.ToString());
        }
    }

    /// <summary>
    /// Brainwasher-power choices return the fixed brainwash label and skip everything below.
    /// Skill-check conditions add a prefix, and the effects append a cash, inventory or reputation
    /// suffix. The numeric effects parse EffectValue with int.Parse, so those values must be
    /// integer strings.
    /// </summary>
    private string ParseDialogueChoiceText(DialogueChoice dialogueChoice)
    {
        if (dialogueChoice.ConditionKey == DialogueChoiceConditionKey.HAS_BRAINWASHER_POWER)
        {
            return TextManager.Brainwash();
        }

        string choiceText = TextManager.GetLocalizedTextByKey(dialogueChoice.TextKey);

        if (dialogueChoice.ConditionKey == DialogueChoiceConditionKey.HAS_CHARISMA ||
            dialogueChoice.ConditionKey == DialogueChoiceConditionKey.HAS_COMPETENCE ||
            dialogueChoice.ConditionKey == DialogueChoiceConditionKey.HAS_INSIGHT ||
            dialogueChoice.ConditionKey == DialogueChoiceConditionKey.HAS_LUCK)
        {
            choiceText = TextManager.DialogueChoiceWithSkillCheck(dialogueChoice.ConditionKey) + choiceText;
        }

        if (dialogueChoice.EffectKey == DialogueChoiceEffectKey.GAIN_CASH)
        {
            choiceText += TextManager.DialogueChoiceWithCashChange(int.Parse(dialogueChoice.EffectValue), true);
        }

        if (dialogueChoice.EffectKey == DialogueChoiceEffectKey.LOSE_LEVEL_CASH)
        {
            // The effect value is turned into an amount through Utils.GetCashByLevel, using the
            // current game level.
            int cash = Utils.GetCashByLevel(int.Parse(dialogueChoice.EffectValue), GameManager.Instance.Game.Level);
            choiceText += TextManager.DialogueChoiceWithCashChange(cash, false);
        }

        if (dialogueChoice.EffectKey == DialogueChoiceEffectKey.GAIN_LEVEL_CASH)
        {
            int cash = Utils.GetCashByLevel(int.Parse(dialogueChoice.EffectValue), GameManager.Instance.Game.Level);
            choiceText += TextManager.DialogueChoiceWithCashChange(cash, true);
        }

        if (dialogueChoice.EffectKey == DialogueChoiceEffectKey.LOSE_ITEM || dialogueChoice.EffectKey == DialogueChoiceEffectKey.LOSE_LOWEST_ITEMS)
        {
            choiceText += TextManager.DialogueChoiceWithInvChange(int.Parse(dialogueChoice.EffectValue), false);
        }

        if (dialogueChoice.EffectKey == DialogueChoiceEffectKey.WIN_ITEM || dialogueChoice.EffectKey == DialogueChoiceEffectKey.WIN_RARE_ITEM)
        {
            choiceText += TextManager.DialogueChoiceWithInvChange(int.Parse(dialogueChoice.EffectValue), true);

        }

        if (dialogueChoice.EffectKey == DialogueChoiceEffectKey.LOSE_MOST_VALUABLE_ITEM)
        {
            choiceText += TextManager.DialogueChoiceWithInvChange(1, false);

        }

        if (dialogueChoice.EffectKey == DialogueChoiceEffectKey.LOSE_ALL_ITEMS)
        {
            // Losing every item is labelled with the current inventory size as the count.
            choiceText += TextManager.DialogueChoiceWithInvChange(GameManager.Instance.Game.Shop.InventoryList.Count, false);
        }

        if (dialogueChoice.EffectKey == DialogueChoiceEffectKey.LOSE_FAKES_FOR_CASH)
        {
            int fakesValue = ShopManager.Instance.GetValueOfAllFakesForPolice();
            choiceText += TextManager.DialogueChoiceWithCashChange(fakesValue, true);
        }

        if (dialogueChoice.EffectKey == DialogueChoiceEffectKey.PAY_MAFIA_FOR_FAKE)
        {
            // The mafia price depends on the item of the customer at the front of the visible
            // queue.
            NPCAssetInfo customerInfo = NPCQueue.Instance.VisibleCustomerQueue.ElementAt(0).Info;
            int fakesPrice = ShopManager.Instance.GetPriceOfFakeFromMafia(customerInfo.Npc.Item);
            choiceText += TextManager.DialogueChoiceWithCashChange(fakesPrice, false);
        }

        if(dialogueChoice.EffectKey == DialogueChoiceEffectKey.CHANGE_REPUTATION ||
            dialogueChoice.EffectKey == DialogueChoiceEffectKey.RESOLVE_MAFIA_BOSS_DENIAL)
        {
            int value = int.Parse(dialogueChoice.EffectValue);
            choiceText+= TextManager.DialogueChoiceWithRepChange(value);
        }



        return choiceText;
    }

    /// <summary>
    /// Disables the trade controls and offers only Continue, which dismisses the customer.
    /// </summary>
    public void AlreadySold(NPC npc)
    {
        tradeControls.DisableControllerButtons();

        npcSpeech.text = TextManager.AlreadySold(npc);
        PopButton(button0Asset, TextManager.Continue(), "LetsNotDeal");
    }

    /// <summary>
    /// Scan controls are locked first. IELetsSee then waits for all button animations to settle
    /// before opening the scan window for the front customer.
    /// </summary>
    public void LetsSee()
    {
        SetAllScanControls(false);

        StartCoroutine(IELetsSee());
    }

    private IEnumerator IELetsSee()
    {
        yield return new WaitUntil(()=>button0Asset.GetComponent<Animator>().GetBool("pop") == false && 
        button1Asset.GetComponent<Animator>().GetBool("pop") == false &&
        button2Asset.GetComponent<Animator>().GetBool("pop") == false);

        ShowScanItem(NPCQueue.Instance.VisibleCustomerQueue.ElementAt(0));
    }

    public void ShowScanItem(NPCAsset npcAsset)
    {
        GameObject canvas = Instantiate(itemDetailsWindowPrefab);
        canvas.GetComponent<ScanWindowCanvas>().Initialize(npcAsset, true);
    }

    /// <summary>
    /// The two fake options appear only when the scan recognized a fake and the trade's NPC is a
    /// seller; otherwise the usual deal, later and go-away set appears.
    /// </summary>
    public void ExitLetsSeeWindow(bool fakeRecognized)
    {
        npcSpeech.text = TextManager.WhatDoYouThink();

        if(fakeRecognized && TradeManager.Instance.TradeService.Npc.isSeller)
        {
            PopButton(button0Asset, TextManager.HeyThisIsFake(), "ItsAFake");
            PopButton(button1Asset, TextManager.HeyThisIsFakePolice() + TextManager.DialogueChoiceWithRepChange(PCReputationMethods.REP_CHANGE_POLICE_COLLABORATION), "FakeCallPolice");
        } else
        {
            PopLetsDealLaterGoAwayButtons();
        }
    }

    /// <summary>
    /// The discount is applied to the NPC's final price before the TradeService is rebuilt from
    /// that NPC, so the new trade is built on the discounted price. Reversing the two lines would
    /// lose the discount.
    /// </summary>
    private void ItsAFake()
    {
        TradeManager.Instance.IdentifiedAsFake = true;

        TradeManager.Instance.TradeService.Npc.FinalPrice = TradeService.GetFakeDiscountedPrice(TradeManager.Instance.TradeService.Npc.FinalPrice);

        TradeManager.Instance.TradeService = new TradeService(TradeManager.Instance.TradeService.Npc, TradeManager.Instance.EstimatedPrice);

        npcSpeech.text = TextManager.OhReally();
        
        PopLetsDealLaterGoAwayButtons();
    }

    /// <summary>
    /// Ends the trade with a congratulation window and applies the same police-collaboration
    /// reputation change that its button label shows.
    /// </summary>
    private void FakeCallPolice()
    {
        NPCQueue.Instance.PrintOnEndTradeWindow(TextManager.CongratsTitle(), TextManager.FakeCalledPolice(), true);
        GameManager.Instance.ChangeReputation(PCReputationMethods.REP_CHANGE_POLICE_COLLABORATION);
    }

    /// <summary>
    /// The tutorial tip appears unless it has been hidden. A seller trade needs positive cash and
    /// free inventory space; if either is missing, an end-trade message shows and the deal buttons
    /// pop again. Otherwise the negotiation sheet opens and the speech reflects the opening offer.
    /// An offer of -1 means none yet, so the customer asks for the player's price.
    /// </summary>
    public void LetsDeal()
    {
        if(OptionsService.IsTutorialTipHidden(TutorialTip.LETS_DEAL) == false)
        {
            GameObject tutorialCanvas = Instantiate(AssetBundleManager.Instance.GetTutorialWindow());
            tutorialCanvas.GetComponent<TutorialWindowCanvas>().Initialize(TutorialTip.LETS_DEAL, true);
        }

        if(TradeManager.Instance.TradeService.Npc.Type == NPCType.SELLER)
        {
            //SELLER MUST HAVE CASH TO DEAL
            if (GameManager.Instance.Game.IsCashPositive() == false)
            {
                // Cleared right away so the re-popped buttons accept a press without waiting for
                // IEPopButton.
                buttonPressed = false;

                NPCQueue.Instance.PrintOnEndTradeWindow(TextManager.OhNo(), TextManager.NotEnoughMoney(), false);

                PopLetsDealLaterGoAwayButtons();

                return;
            }

            if(ShopManager.Instance.IsInventoryFull())
            {
                buttonPressed = false;

                NPCQueue.Instance.PrintOnEndTradeWindow(TextManager.OhNo(), TextManager.NotEnoughInventory(), false);
                PopLetsDealLaterGoAwayButtons();

                return;
            }
        }

        // Set before the sheet and controls are activated; PresentationSpeech clears it again for
        // the next ordinary customer.
        isNegotiationTime = true;

        FindObjectOfType<ItemDetails>().ActivateNegotiationSheet();

        if (TradeManager.Instance.TradeService.Trade.Offer == -1)
        {
            npcSpeech.text = TextManager.WhatsYourPrice();
        }
        else
        {
            npcSpeech.text = TextManager.MyFirstPriceIs(TradeManager.Instance.TradeService.Trade.Offer);
        }

        tradeControls.EnableControllerButtons();
        tradeControls.SetupCounterOfferSlider();

        NPCQueue.Instance.LetsDealEffectOnQueue();
    }

    private void PopLetsDealLaterGoAwayButtons()
    {
        PopButton(button0Asset, TextManager.LetsDeal(), "LetsDeal");
        PopLaterGoAwayButtons();
    }

    /// <summary>
    /// With only one customer in the total queue, no Later option is offered and Not interested
    /// takes slot 1; otherwise Later takes slot 1 and Not interested slot 2.
    /// </summary>
    private void PopLaterGoAwayButtons()
    {
        if (NPCQueue.Instance.TotalCustomerQueue.Count == 1)
        {
            PopButton(button1Asset, TextManager.NotInterested(), "LetsNotDeal");
        }
        else
        {
            PopButton(button1Asset, TextManager.Later(), "Later");
            PopButton(button2Asset, TextManager.NotInterested(), "LetsNotDeal");
        }
    }

    public void LetsNotDeal()
    {
        SetAllScanControls(false);

        NPCQueue.Instance.ExecuteNextPlease();
    }

    /// <summary>
    /// Marks the front customer's inventory item as counterfeit and sets the recognized-fake flag
    /// on every queued customer with the same inventory id. Pressing Continue then applies the
    /// reputation loss and ends without a deal. If brainwash charges remain, slot 1 offers a
    /// brainwash that resets the negotiation instead.
    /// </summary>
    public void SetFakeSpeech(string speech)
    {
        tradeControls.DisableControllerButtons();

        string itemId = NPCQueue.Instance.VisibleCustomerQueue.ElementAt(0).Info.Npc.InventoryId;
        // The item is expected to be in the inventory here, since the lookup result is used
        // directly.
        ShopManager.Instance.GetInventoryItem(itemId).IdentifiedAsCounterfeit = true;

        NPCQueue.Instance.VisibleCustomerQueue.ElementAt(0).Info.PcItemFakeRecognized = true;
        foreach(NPCAssetInfo npc in NPCQueue.Instance.TotalCustomerQueue)
        {
            if (itemId.Equals(npc.Npc.InventoryId))
            {
                npc.PcItemFakeRecognized = true;
            }
        }

        npcSpeech.text = speech;
        PopButton(button0Asset, TextManager.Continue(), "LetsNotDealFake");

        if(GameManager.Instance.Game.BrainwashAvailable > 0)
        {
            PopBrainwashButtonForNegotiation(1);
        }
    }

    private void LetsNotDealFake()
    {
        GameManager.Instance.ChangeReputation(PCReputationMethods.REP_CHANGE_SELL_FAKE_RECOGNIZED_BY_CUSTOMER);

        TradeManager.Instance.ExecuteNoDeal(true);
    }

    public void Later()
    {
        SetAllScanControls(false);

        NPCQueue.Instance.GoBackInQueue();
    }

    /// <summary>
    /// The first tap shows the verdict stored by SetFinalSpeech and re-pops Continue bound to this
    /// same method. If there was no deal and a brainwash charge remains, it also offers a
    /// brainwash. The second tap executes the deal or the no-deal, depending on Trade.Deal.
    /// </summary>
    public void TapToContinueSuspance()
    {
        if (!alreadyTapped)
        {
            npcSpeech.text = finalSpeech;
            PopButton(button0Asset, TextManager.Continue(), "TapToContinueSuspance");

            if(TradeManager.Instance.TradeService.Trade.NoDeal == true && GameManager.Instance.Game.BrainwashAvailable > 0)
            {
                PopBrainwashButtonForNegotiation(1);
            }

            alreadyTapped = true;
        }
        else
        {
            if (TradeManager.Instance.TradeService.Trade.Deal)
            {
                TradeManager.Instance.ExecuteDeal();
            }
            else
            {
                TradeManager.Instance.ExecuteNoDeal(true);
            }
        }
    }

    /// <summary>
    /// Uses one brainwash charge, plays the flash and shows an explanatory window. It then rebuilds
    /// the TradeService from the same NPC and estimated price, and restores the opening speech and
    /// controls the same way LetsDeal does. Finally it refreshes the current price on the sheet,
    /// because the rebuilt trade may carry a different offer.
    /// </summary>
    public void ResetNegotiation()
    {
        GameManager.Instance.ConsumeBrainwash();
        BrainwasherFlashEffect();

        GameObject genericWindow = Instantiate(AssetBundleManager.Instance.GetGenericWindow());

        genericWindow.GetComponent<GenericWindow>().PrintOnWindow(TextManager.BrainwashTitle(), TextManager.BrainwashDescription(), false, false);

        TradeManager.Instance.TradeService = new TradeService(TradeManager.Instance.TradeService.Npc, TradeManager.Instance.EstimatedPrice);

        if (TradeManager.Instance.TradeService.Trade.Offer == -1)
        {
            npcSpeech.text = TextManager.WhatsYourPrice();
        }
        else
        {
            npcSpeech.text = TextManager.MyFirstPriceIs(TradeManager.Instance.TradeService.Trade.Offer);
        }

        tradeControls.EnableControllerButtons();
        tradeControls.SetupCounterOfferSlider();

        FindObjectOfType<ItemDetails>().CurrentPriceInitialize();
    }

    private void BrainwasherFlashEffect()
    {
        Instantiate(brainwasherCanvas);
    }

    /// <summary>
    /// Positions 0 to 2 select buttons 0 to 2.
    /// </summary>
    public void PopBrainwashButtonForNegotiation(int position)
    {
        GameObject buttonAsset;

        switch (position)
        {
            case 0:
                buttonAsset = button0Asset;
                break;
            case 1:
                buttonAsset = button1Asset;
                break;
            case 2:
                buttonAsset = button2Asset;
                break;
            default:
                buttonAsset = null;
                break;
        }

        PopButton(buttonAsset, TextManager.Brainwash(), "ResetNegotiation");
    }

    /// <summary>
    /// Only buttons that are currently in are popped out. Each pop-out sets that button's pop bool
    /// to true until Popped clears it, and that bool is what the waiting coroutines check.
    /// </summary>
    public void ResetAllButtons()
    {
        if (button0.IsIn())
            button0Asset.GetComponent<NPCBaloonButton>().PopOut();

        if (button1.IsIn())
            button1Asset.GetComponent<NPCBaloonButton>().PopOut();

        if (button2.IsIn())
            button2Asset.GetComponent<NPCBaloonButton>().PopOut();
    }

    private void PopButton(GameObject button, string text, string function)
    {
        StartCoroutine(IEPopButton(button, text, function));
    }

    /// <summary>
    /// The slot's function is stored as soon as the pop-in starts; for example, popping Continue on
    /// button 0 with "TapToContinueSuspance" makes buttons[0] that name. buttonPressed is cleared
    /// only after this button's pop bool returns to false, so presses during the animation are
    /// ignored.
    /// </summary>
    private IEnumerator IEPopButton(GameObject button, string text, string function)
    {
        button.GetComponent<NPCBaloonButton>().PopIn();
        button.transform.GetComponentInChildren<Text>().text = text;
        buttons[GetButtonPosition(button)] = function;

        yield return new WaitUntil(() => button.GetComponent<Animator>().GetBool("pop") == false);

        buttonPressed = false;
    }

    /// <summary>
    /// Returns -1 for any object that is not one of the three balloon buttons.
    /// </summary>
    private int GetButtonPosition(GameObject button)
    {
        if (button == button0Asset)
            return 0;
        if (button == button1Asset)
            return 1;
        if (button == button2Asset)
            return 2;

        return -1;
    }

    private GameObject GetButtonByPosition(int position)
    {
        if (position == 0)
            return button0Asset;
        if (position == 1)
            return button1Asset;
        if (position == 2)
            return button2Asset;

        return null;
    }

    /// <summary>
    /// Looks up ScanControls by name on every call and sets every Button beneath it to the given
    /// state.
    /// </summary>
    public void SetAllScanControls(bool state)
    {
        Transform scanControls = GameObject.Find("ScanControls").transform;

        Button[] buttons = scanControls.GetComponentsInChildren<Button>();

        foreach (Button b in buttons)
        {
            b.interactable = state;
        }
    }

    public void SetAllInvControls(bool state)
    {
        FindObjectOfType<TableGameInfo>().SetInventoryButton(state);
    }

    /// <summary>
    /// Stores the verdict and resets alreadyTapped so the next Continue reveals it. Until then a
    /// suspense line shows and the trade controls stay disabled.
    /// </summary>
    public void SetFinalSpeech(string speech)
    {
        finalSpeech = speech;
        alreadyTapped = false;

        tradeControls.DisableControllerButtons();

        npcSpeech.text = TextManager.GetSupsanceSpeech();
        PopButton(button0Asset, TextManager.Continue(), "TapToContinueSuspance");
    }

    private void PlayButtonSound()
    {
        sfx.clip = button;
        Utils.PlayEffectAudioSource(sfx);
    }

    /// <summary>
    /// PopIn and PopOut fire their trigger only on a real state change, judged by the Animator's
    /// IsIn bool, so repeated calls don't queue an extra animation.
    /// </summary>
    public void PopIn()
    {
        if (!IsIn())
            baloonAnimator.SetTrigger("popIn");
    }

    public void PopOut()
    {
        if (IsIn())
            baloonAnimator.SetTrigger("popOut");
    }

    private bool IsIn()
    {
        return baloonAnimator.GetBool("IsIn");
    }

    public bool ShowButtonNow
    {
        get
        {
            return showButtonNow;
        }

        set
        {
            showButtonNow = value;
        }
    }

    public bool IsPresentationSpeech
    {
        get
        {
            return isPresentationSpeech;
        }

        set
        {
            isPresentationSpeech = value;
        }
    }

    /// <summary>
    /// Read-only from outside; LetsDeal sets the flag to true and PresentationSpeech sets it to
    /// false for ordinary customers.
    /// </summary>
    public bool IsNegotiationTime
    {
        get
        {
            return isNegotiationTime;
        }
    }
}
