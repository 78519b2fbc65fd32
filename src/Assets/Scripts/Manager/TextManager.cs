/*
 * Builds player-facing strings for the game from localized templates. Most methods look up one or
 * more keys through LocalizationService.Instance, fill {name} placeholders with
 * ReplacePlaceholders, and wrap parts in Unity rich-text color or size tags. NPC dialogue is
 * assembled from numbered variants picked with UnityEngine.Random.Range, so each range must match
 * the number of variants in the localization data. Several methods read live state from the
 * GameManager, ShopManager, TradeManager and PCManager singletons, so they work only once those
 * are set up. The only state shared between calls is the public static color fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Localization;
using UnityEngine;

/// <summary>
/// Every member shown is static, so callers use TextManager.Method() without an instance. Results
/// may carry &lt;color&gt; and &lt;size&gt; tags, so they are meant for text components that render
/// rich text.
/// </summary>
public class TextManager : MonoBehaviour {

    private const float DEFAULT_SCALING_CHANGE = 1.2f;

    /// <summary>
    /// A plain lookup like this returns the localized text for a fixed key unchanged. The key
    /// string is the contract with the localization data, so renaming a key here needs the same
    /// change there.
    /// </summary>
    public static string StartText()
    {
        return LocalizationService.Instance.GetTextByKey("charCustStart");
    }

    public static string LetsSee()
    {
        return LocalizationService.Instance.GetTextByKey("baloonButtonLetsSee");
    }

    public static string HeyThisIsFake()
    {
        return LocalizationService.Instance.GetTextByKey("baloonButtonThisIsFake");
    }

    public static string HeyThisIsFakePolice()
    {
        return LocalizationService.Instance.GetTextByKey("baloonButtonThisIsFakePolice");
    }

    public static string FakeCalledPolice()
    {
        return LocalizationService.Instance.GetTextByKey("baloonButtonFakeCalledPolice");
    }

    public static string LetsDeal()
    {
        return LocalizationService.Instance.GetTextByKey("baloonButtonLetsDeal");
    }

    public static string NotInterested()
    {
        return LocalizationService.Instance.GetTextByKey("baloonButtonNotInterested");
    }

    public static string Later()
    {
        return LocalizationService.Instance.GetTextByKey("baloonButtonLater");
    }

    /// <summary>
    /// Maps the NPC role to a numbered key: BUYER to suffix 1 and SELLER to suffix 2. Any other
    /// NPCType falls through and returns null. When that null is passed as a placeholder value, as
    /// in AlreadySold, ReplacePlaceholders turns it into an empty string.
    /// </summary>
    public static string NPCBuySell(NPCType npcType)
    {
        switch (npcType)
        {
            case NPCType.BUYER:
                return LocalizationService.Instance.GetTextByKey("NPCBuySell1");
            case NPCType.SELLER:
                return LocalizationService.Instance.GetTextByKey("NPCBuySell2");            
        }
        return null;
    }

    /// <summary>
    /// Uses the same BUYER to 1 and SELLER to 2 mapping as NPCBuySell, with the PCBuySellIng keys.
    /// ItemDetailsWhat colors this text for the trade in progress. Other roles return null.
    /// </summary>
    public static string PCBuySellIng(NPCType npcType)
    {
        switch (npcType)
        {
            case NPCType.BUYER:
                return LocalizationService.Instance.GetTextByKey("PCBuySellIng1");
            case NPCType.SELLER:
                return LocalizationService.Instance.GetTextByKey("PCBuySellIng2");
        }
        return null;
    }

    /// <summary>
    /// Returns the buyer or seller label for the balloon. Roles other than the two listed return
    /// null.
    /// </summary>
    public static string GetBuyerSeller(NPCType npcType)
    {
        switch (npcType)
        {
            case NPCType.BUYER:
                return LocalizationService.Instance.GetTextByKey("baloonBuyer");
            case NPCType.SELLER:
                return LocalizationService.Instance.GetTextByKey("baloonSeller");
        }
        return null;
    }

    /// <summary>
    /// Picks one of five templates, because the int overload of Random.Range excludes its upper
    /// bound (draws 1 to 5). {iSueYou} gets a random ISueYou line, and {leavingSpeech} gets
    /// ImLeaving or Bye by coin toss. Substitutions run in order, so if the inserted ISueYou text
    /// contained {leavingSpeech}, that would be filled too.
    /// </summary>
    public static string IdentifiedAsFakeByNPC()
    {
        int speechChoice = UnityEngine.Random.Range(1, 6);

        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("IdentifiedAsFakeByNPC" + speechChoice)
                                    , new KeyValuePair<string, string>("iSueYou", ISueYou()), new KeyValuePair<string, string>("leavingSpeech", (Utils.coinToss()) ? ImLeaving() : Bye()));
    }

    /// <summary>
    /// Six variants, ISueYou1 through ISueYou6.
    /// </summary>
    public static string ISueYou()
    {
        int speechChoice = UnityEngine.Random.Range(1, 7);
        return LocalizationService.Instance.GetTextByKey("ISueYou" + speechChoice);
    }

    public static string DealMade()
    {
        return LocalizationService.Instance.GetTextByKey("GenericUseDeal");
    }

    /// <summary>
    /// Builds the line shown when an offer is accepted. A fake-item sentence may be appended after
    /// the price sentence.
    /// </summary>
    public static string AcceptedOffer(NPC npc, int offer, bool fakeAware, bool selling)
    {
        // {price} is the localized offer. {difference} is filled only for buyers, as the gain text
        // inside a 70-size rich-text block followed by a newline; sellers get an empty string. For
        // example, an offer of 300 on an item paid 200 puts a green '+ $ 100' there, with the
        // number formatted by Utils.GetLocalizedStringForNumber.
        string acceptedString = ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("AcceptedOffer1")
                                    , new KeyValuePair<string, string>("price", Utils.GetLocalizedStringForNumber(offer))
                                    , new KeyValuePair<string, string>("difference", (npc.Type == NPCType.BUYER) ? ("<size=70>" + GetGainFromSell(npc, offer) + "</size>" + "\n") : string.Empty));

        // fakeAware takes priority, so when it is true the second condition is never checked. At
        // most one fake sentence is appended, after a space. Either sentence puts the lowercased
        // fake word, in red, into {fake}.
        if (fakeAware)
            acceptedString += " " + ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("FakeAware1"), "fake", ColoredText(RED_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("notebookItemJobDoneFakeWord").ToLower()));
        else if (!npc.Item.Authentic && selling)
            acceptedString += " " + ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("FakeAware2"), "fake", ColoredText(RED_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("notebookItemJobDoneFakeWord").ToLower()));

        return acceptedString;
    }

    /// <summary>
    /// For buyers, looks up what was paid for the NPC's inventory entry via ShopManager. It returns
    /// a leading space plus the signed, colored price change, without parentheses. For any other
    /// role it returns empty, and the inventory lookup never runs, so sellers need no valid
    /// InventoryId.
    /// </summary>
    static string GetGainFromSell(NPC npc, int offer)
    {
        return (npc.Type == NPCType.BUYER) ? " " + ColoredDifference(offer, ShopManager.Instance.GetInventoryItem(npc.InventoryId).Payed, true, false) : string.Empty;
    }

    /// <summary>
    /// A coin toss picks one of two prefix templates. Either way, {personality} gets the text keyed
    /// by itemPersonality_ plus the id; for example, id 4 reads itemPersonality_4.
    /// </summary>
    public static string PersonalityItemDescription(int id)
    {
        return ReplacePlaceholders(Utils.coinToss() ? LocalizationService.Instance.GetTextByKey("PersonalityPrefixBelong") : LocalizationService.Instance.GetTextByKey("PersonalityPrefixSign"), "personality", LocalizationService.Instance.GetTextByKey("itemPersonality_" + id));
    }

    /// <summary>
    /// The key is itemName_ plus the numeric id. BasicItemDescription builds the same key inline,
    /// so both must change together.
    /// </summary>
    public static string LocalizedItemName(int itemId)
    {
        return LocalizationService.Instance.GetTextByKey("itemName_" + itemId);
    }

    #region NPCSPEECH
    /// <summary>
    /// Five greeting variants, Hello1 to Hello5, since the int Random.Range excludes its max.
    /// </summary>
    public static string Hello()
    {
        int speechChoice = UnityEngine.Random.Range(1, 6);

        return LocalizationService.Instance.GetTextByKey("Hello" + speechChoice);
    }

    /// <summary>
    /// Four variants, Bye1 to Bye4.
    /// </summary>
    public static string Bye()
    {
        int speechChoice = UnityEngine.Random.Range(1, 5);

        return LocalizationService.Instance.GetTextByKey("Bye" + speechChoice);
    }

    /// <summary>
    /// Six variants, ImLeaving1 to ImLeaving6.
    /// </summary>
    public static string ImLeaving()
    {
        int speechChoice = UnityEngine.Random.Range(1, 7);

        return LocalizationService.Instance.GetTextByKey("ImLeaving" + speechChoice);
    }

    /// <summary>
    /// Five variants of the fragment placed before the NPC's first name in the introductions.
    /// </summary>
    public static string Im()
    {
        int speechChoice = UnityEngine.Random.Range(1, 6);

        return LocalizationService.Instance.GetTextByKey("Im" + speechChoice);
    }

    /// <summary>
    /// Returns the localized And1 word or a bare comma, each half the time. Callers append the
    /// result straight after the surname with no space. The comma case therefore reads as
    /// '&lt;name&gt; &lt;surname&gt;,', and the word case relies on its localized text carrying any
    /// leading space. Range(1, 3) draws only 1 or 2.
    /// </summary>
    public static string And()
    {
        int speechChoice = UnityEngine.Random.Range(1, 3);

        switch (speechChoice)
        {
            case 1:
                return LocalizationService.Instance.GetTextByKey("And1");
            case 2:
                return ",";
        }

        return "ERROR";
    }

    /// <summary>
    /// Five variants, WhatsYourPrice1 to WhatsYourPrice5.
    /// </summary>
    public static string WhatsYourPrice()
    {
        int speechChoice = UnityEngine.Random.Range(1, 6);

        return LocalizationService.Instance.GetTextByKey("WhatsYourPrice" + speechChoice);
    }

    /// <summary>
    /// Five templates, each with {price} set to the offer formatted by
    /// Utils.GetLocalizedStringForNumber.
    /// </summary>
    public static string MyFirstPriceIs(int offer)
    {
        int speechChoice = UnityEngine.Random.Range(1, 6);

        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("MyFirstPriceIs" + speechChoice), "price", Utils.GetLocalizedStringForNumber(offer));
    }

    /// <summary>
    /// Builds the NPC's counter-offer, either as an outraged reply or as one of five random
    /// templates.
    /// </summary>
    public static string CounterOffer(int offer, int pcOffer, bool wtfAreUKiddingMe)
    {
        // Both amounts are formatted once and shared by every branch. pcOffer is the player's
        // figure and offer is the NPC's new one. For example, pcOffer 80 and offer 120 give
        // {yourOffer} 80, with {myOffer} or {propose} built around 120.
        string pcOfferString = Utils.GetLocalizedStringForNumber(pcOffer);
        string offerString = Utils.GetLocalizedStringForNumber(offer);

        // An outraged reply joins a WTFRUKiddinMe line and a Propose line with a space. The random
        // template switch below is skipped entirely.
        if (wtfAreUKiddingMe)
            return WTFRUKiddinMe() + " " + Propose(offerString);

        // Each case fills only the placeholders its own template uses. A template edited to
        // contain another placeholder would show it as literal {name}, because ReplacePlaceholders
        // leaves keys without a pair untouched. Each Propose call draws its own variant.
        int speechChoice = UnityEngine.Random.Range(1, 6);
        switch (speechChoice)
        {                
            case 1:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("CounterOffer1"), "propose", Propose(offerString));
            case 2:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("CounterOffer2"), new KeyValuePair<string, string>("yourOffer", pcOfferString)
                    , new KeyValuePair<string, string>("propose", Propose(offerString)));
            case 3:
                // Template 3 passes the proposal through ToUpperCaseFirstLetter, so only its first
                // character changes.
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("CounterOffer3"), new KeyValuePair<string, string>("yourOffer", pcOfferString)
                    , new KeyValuePair<string, string>("propose", ToUpperCaseFirstLetter(Propose(offerString))));
            case 4:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("CounterOffer4"), "propose", Propose(offerString));
            case 5:
                // Template 5 needs no Propose line; it places both formatted amounts itself.
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("CounterOffer5"), new KeyValuePair<string, string>("yourOffer", pcOfferString)
                    , new KeyValuePair<string, string>("myOffer", offerString));
        }

        return "ERROR";
    }

    /// <summary>
    /// Seven proposal variants, each with {myOffer} set to the already formatted NPC amount.
    /// </summary>
    static string Propose(string offerString)
    {
        int speechChoice = UnityEngine.Random.Range(1, 8);
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("Propose" + speechChoice), "myOffer", offerString);
    }

    /// <summary>
    /// Eight variants, WTFRUKiddinMe1 to WTFRUKiddinMe8.
    /// </summary>
    static string WTFRUKiddinMe()
    {
        int speechChoice = UnityEngine.Random.Range(1, 9);
        return LocalizationService.Instance.GetTextByKey("WTFRUKiddinMe" + speechChoice);
    }

    /// <summary>
    /// Five variants of the final-offer line.
    /// </summary>
    public static string ThisIsMyFinalOffer()
    {
        int speechChoice = UnityEngine.Random.Range(1, 6);

        return LocalizationService.Instance.GetTextByKey("ThisIsMyFinalOffer" + speechChoice);
    }

    /// <summary>
    /// Five variants of the line asking the player's opinion.
    /// </summary>
    public static string WhatDoYouThink()
    {
        int speechChoice = UnityEngine.Random.Range(1, 6);

        return LocalizationService.Instance.GetTextByKey("WhatDoYouThink" + speechChoice);
    }

    /// <summary>
    /// Dispatches on the NPC role. Roles other than SELLER and BUYER get null, so callers that
    /// display the result must handle it.
    /// </summary>
    public static string PresentationSpeech(NPC npc)
    {
        if (npc.Type == NPCType.SELLER)
            return PresentationSpeechSeller(npc);
        else if (npc.Type == NPCType.BUYER)
            return PresentationSpeechBuyer(npc);

        return null;
    }

    /// <summary>
    /// Seller introduction: greeting, the Im fragment, first name, surname, the And() joiner, then
    /// the selling sentence. Each fragment is drawn separately, so repeated calls for the same NPC
    /// can produce different text.
    /// </summary>
    private static string PresentationSpeechSeller(NPC npc)
    {
        return Hello() + " " + Im() + " " + npc.Generality.Name + " " + npc.Generality.Surname + And() + " " + IdLikeToSell(npc.Item);
    }

    /// <summary>
    /// IFoundThis and AndIWantToSellIt are joined with no separator, so spacing and punctuation
    /// between them must come from the localized texts.
    /// </summary>
    static string IdLikeToSell(Item item)
    {
        return IFoundThis(LocalizedItemName(item.BaseItem.Id)) + AndIWantToSellIt();
    }

    /// <summary>
    /// Fifteen templates. {thisItem} gets a ThisItem phrase that wraps the item name, and {room}
    /// gets a random Room line. For example, draws 7, 2 and 11 combine IFoundThis7, ThisItem2 and
    /// Room11.
    /// </summary>
    static string IFoundThis(string itemName)
    {
        int speechChoice = UnityEngine.Random.Range(1, 16);
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("IFoundThis" + speechChoice), new KeyValuePair<string, string>("thisItem", ThisItem(itemName)), new KeyValuePair<string, string>("room", Room()));
    }

    /// <summary>
    /// Three variants, each placing the localized item name in {item}.
    /// </summary>
    static string ThisItem(string name)
    {
        int speechChoice = UnityEngine.Random.Range(1, 4);
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("ThisItem" + speechChoice), "item", name);
    }

    /// <summary>
    /// Eighteen variants, AndIWantToSellIt1 to AndIWantToSellIt18.
    /// </summary>
    static string AndIWantToSellIt()
    {
        int speechChoice = UnityEngine.Random.Range(1, 19);
        return LocalizationService.Instance.GetTextByKey("AndIWantToSellIt" + speechChoice);
    }

    /// <summary>
    /// Thirteen room variants, Room1 to Room13.
    /// </summary>
    static string Room()
    {
        int speechChoice = UnityEngine.Random.Range(1, 14);
        return LocalizationService.Instance.GetTextByKey("Room" + speechChoice);
    }

    /// <summary>
    /// Buyer counterpart of PresentationSpeechSeller, with the same greeting sequence; unlike the
    /// seller version it is public.
    /// </summary>
    public static string PresentationSpeechBuyer(NPC npc)
    {
        return Hello() + " " + Im() + " " + npc.Generality.Name + " " + npc.Generality.Surname + And() + " " + IdLikeToBuy(npc.Item);
    }

    /// <summary>
    /// ISawThis and AndIWantToBuyIt are also joined with no separator, as on the seller path.
    /// </summary>
    static string IdLikeToBuy(Item item)
    {
        return ISawThis(LocalizedItemName(item.BaseItem.Id)) + AndIWantToBuyIt();
    }

    /// <summary>
    /// Fifteen templates. {that} gets a That phrase that is itself filled with the item name, so
    /// the name arrives two template levels deep.
    /// </summary>
    static string ISawThis(string itemName)
    {
        int speechChoice = UnityEngine.Random.Range(1, 16);
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("ISawThis" + speechChoice), "that", That(itemName));
    }

    /// <summary>
    /// Three variants, each placing the item name in {item}.
    /// </summary>
    static string That(string itemName)
    {
        int speechChoice = UnityEngine.Random.Range(1, 4);
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("That" + speechChoice), "item", itemName);
    }

    /// <summary>
    /// Eighteen variants, AndIWantToBuyIt1 to AndIWantToBuyIt18.
    /// </summary>
    static string AndIWantToBuyIt()
    {
        int speechChoice = UnityEngine.Random.Range(1, 19);
        return LocalizationService.Instance.GetTextByKey("AndIWantToBuyIt" + speechChoice);
    }

    /// <summary>
    /// Builds the same greeting chain as the introductions, but without the trailing space, and
    /// passes it to the AlreadySold1 template together with the role phrase and the item name. For
    /// roles other than buyer and seller, NPCBuySell returns null, which leaves {buySell} empty.
    /// </summary>
    public static string AlreadySold(NPC npc)
    {
        string intro = Hello() + " " + Im() + " " + npc.Generality.Name + " " + npc.Generality.Surname + And();
        string buySellNPC = NPCBuySell(npc.Type);
        string itemName = LocalizedItemName(npc.Item.BaseItem.Id);
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("AlreadySold1"), new KeyValuePair<string, string>("intro", intro), new KeyValuePair<string, string>("buySell", buySellNPC), new KeyValuePair<string, string>("item", itemName));
    }

    /// <summary>
    /// Five variants; the key prefix is used exactly as spelled here.
    /// </summary>
    public static string GetSupsanceSpeech()
    {
        int speechChoice = UnityEngine.Random.Range(1, 6);
        return LocalizationService.Instance.GetTextByKey("GetSupsanceSpeech" + speechChoice);
    }

    /// <summary>
    /// true chooses a deal line and false a no-deal line; each draws its own variant.
    /// </summary>
    public static string GetRisolutiveSpeech(bool deal)
    {
        return deal ? GetDealSpeech() : GetNoDealSpeech();
    }

    public static string GetDealSpeech()
    {
        int speechChoice = UnityEngine.Random.Range(1, 6);
        return LocalizationService.Instance.GetTextByKey("GetDealSpeech" + speechChoice);
    }

    /// <summary>
    /// Five templates. {leavingSpeech} gets an ImLeaving or Bye line by coin toss, the same choice
    /// IdentifiedAsFakeByNPC makes.
    /// </summary>
    public static string GetNoDealSpeech()
    {
        int speechChoice = UnityEngine.Random.Range(1, 6);
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("GetNoDealSpeech" + speechChoice), "leavingSpeech", (Utils.coinToss()) ? ImLeaving() : Bye());
    }
    #endregion

    /// <summary>
    /// {itemYear} is item.Dating passed through ToString, so it shows whatever that type's ToString
    /// produces, without Utils number formatting.
    /// </summary>
    public static string BasicItemDescription(Item item)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("BasicItemDescription"), new KeyValuePair<string, string>("itemName", LocalizationService.Instance.GetTextByKey("itemName_" + item.BaseItem.Id)), new KeyValuePair<string, string>("itemYear", item.Dating.ToString()));
    }

    /// <summary>
    /// The context text is keyed by itemContext_ plus the context id.
    /// </summary>
    public static string ContextItemDescription(Item item)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("ContextItemDescription"), "context", LocalizationService.Instance.GetTextByKey("itemContext_" + item.Context.Id));
    }

    /// <summary>
    /// Each of the eight employee types maps to its generic name key; any other value returns
    /// 'ERROR'.
    /// </summary>
    public static string GetEmployeeName(EmployeeType employeeClass)
    {
        switch (employeeClass)
        {
            case EmployeeType.ANALYST:
                return LocalizationService.Instance.GetTextByKey("genericUseEmpAnalyst");
            case EmployeeType.CLERK:
                return LocalizationService.Instance.GetTextByKey("genericUseEmpClerk");
            case EmployeeType.LUCK:
                return LocalizationService.Instance.GetTextByKey("genericUseEmpLuckyGuy");
            case EmployeeType.PROFILER:
                return LocalizationService.Instance.GetTextByKey("genericUseEmpProfiler");
            case EmployeeType.EXPERT:
                return LocalizationService.Instance.GetTextByKey("genericUseEmpExpert");
            case EmployeeType.RESTORER:
                return LocalizationService.Instance.GetTextByKey("genericUseEmpRestorer");
            case EmployeeType.BRAINWASHER:
                return LocalizationService.Instance.GetTextByKey("genericUseEmpBrainwasher");
            case EmployeeType.FORGER:
                return LocalizationService.Instance.GetTextByKey("genericUseEmpForger");
        }

        return "ERROR";
    }

    /// <summary>
    /// Uses EmployeeTypeMethods.getDescription rather than GetEmployeeName for {emp}, with the
    /// first letter capitalized for the title.
    /// </summary>
    public static string GenerateNPCAdTitle(Employee employee)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAdEmp"), "emp", ToUpperCaseFirstLetter(EmployeeTypeMethods.getDescription(employee.EmployeeType)));
    }

    /// <summary>
    /// {empName} is the full name from the employee's Generality, and {jobDescription} comes from
    /// GetJobDescription for the employee's type.
    /// </summary>
    public static string GenerateNPCAdDescription(Employee employee)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAdEmpDescription"), new KeyValuePair<string, string>("empName", employee.Generality.getFullName()), new KeyValuePair<string, string>("jobDescription", GetJobDescription(employee.EmployeeType)));
    }

    /// <summary>
    /// The four skill-based types put their related skill name, in red, into a type-specific
    /// placeholder: {competence}, {charisma}, {luck} or {insight}. Each name must match its
    /// localized template. The four task types return their template as is, and anything else
    /// returns 'ERROR'.
    /// </summary>
    public static string GetJobDescription(EmployeeType type)
    {
        switch (type)
        {
            case EmployeeType.ANALYST:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("genericUseEmpAnalystJob"), "competence", ColoredText(RED_TEXT_COLOR, EmployeeTypeMethods.GetRelativeSkillLocalized(type)));
            case EmployeeType.CLERK:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("genericUseEmpClerkJob"), "charisma", ColoredText(RED_TEXT_COLOR, EmployeeTypeMethods.GetRelativeSkillLocalized(type)));
            case EmployeeType.EXPERT:
                return LocalizationService.Instance.GetTextByKey("genericUseEmpExpertJob");
            case EmployeeType.LUCK:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("genericUseEmpLuckyGuyJob"), "luck", ColoredText(RED_TEXT_COLOR, EmployeeTypeMethods.GetRelativeSkillLocalized(type)));
            case EmployeeType.PROFILER:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("genericUseEmpProfilerJob"), "insight", ColoredText(RED_TEXT_COLOR, EmployeeTypeMethods.GetRelativeSkillLocalized(type)));
            case EmployeeType.RESTORER:
                return LocalizationService.Instance.GetTextByKey("genericUseEmpRestorerJob");
            case EmployeeType.BRAINWASHER:
                return LocalizationService.Instance.GetTextByKey("genericUseEmpBrainwasherJob");
            case EmployeeType.FORGER:
                return LocalizationService.Instance.GetTextByKey("genericUseEmpForgerJob");
        }
        return "ERROR";
    }

    /// <summary>
    /// For example, level 3 gives '+3 ' followed by the related skill name, capitalized and in red.
    /// No template is involved, so the plus sign and spacing are fixed in code.
    /// </summary>
    public static string GeneratePassiveNPCEffectDescription(Employee employee)
    {
        return "+" + employee.Level + " " + ColoredText(RED_TEXT_COLOR, ToUpperCaseFirstLetter(EmployeeTypeMethods.GetRelativeSkillLocalized(employee.EmployeeType)));
    }

    /// <summary>
    /// The four skill-based types have no active effect and break out of the switch to an empty
    /// string, as does any unlisted type. Only expert, restorer, brainwasher and forger return
    /// effect text.
    /// </summary>
    public static string GenerateActiveNPCEffectDescription(Employee employee)
    {
        switch (employee.EmployeeType)
        {
            case EmployeeType.ANALYST:
            case EmployeeType.CLERK:
            case EmployeeType.LUCK:
            case EmployeeType.PROFILER:
                break;
            case EmployeeType.EXPERT:
                return LocalizationService.Instance.GetTextByKey("notebookEmpExpertEffect");
            case EmployeeType.RESTORER:
                return LocalizationService.Instance.GetTextByKey("notebookEmpRestorerEffect");
            case EmployeeType.BRAINWASHER:
                return LocalizationService.Instance.GetTextByKey("notebookEmpBrainwasherEffect");
            case EmployeeType.FORGER:
                return LocalizationService.Instance.GetTextByKey("notebookEmpForgerEffect");
        }

        return string.Empty;
    }

    /// <summary>
    /// The shop name, position and stats come from the argument's BaseShop. The three cost figures
    /// are always read from GameManager.Instance.Game.Shop, so they describe the game's current
    /// shop whatever is passed. The integer stats are turned into text by concatenating
    /// string.Empty, which skips Utils number formatting.
    /// </summary>
    public static string GenerateCurrentShopDescription(Shop shop)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("notebookShopDetailsDesc")
            , new KeyValuePair<string, string>("shopName", LocalizationService.Instance.GetTextByKey("shopName" + shop.BaseShop.Id))
            , new KeyValuePair<string, string>("shopPosition", ToUpperCaseFirstLetter(shop.BaseShop.Position.GetLocalizedDescription()))
            , new KeyValuePair<string, string>("famePoints", shop.BaseShop.FamePoints + string.Empty)
            , new KeyValuePair<string, string>("invSize", shop.BaseShop.InventorySize + string.Empty)
            , new KeyValuePair<string, string>("maxQueue", shop.BaseShop.MaximumQueueSize + string.Empty)
            , new KeyValuePair<string, string>("workingLoc", shop.BaseShop.WorkingLocations + string.Empty)
            , new KeyValuePair<string, string>("weeklyCosts", Utils.GetLocalizedStringForMoney(GameManager.Instance.Game.Shop.WeeklyCosts()))
            , new KeyValuePair<string, string>("shopCosts", Utils.GetLocalizedStringForMoney(GameManager.Instance.Game.Shop.WeeklyShopCosts()))
            , new KeyValuePair<string, string>("empCosts", Utils.GetLocalizedStringForMoney(GameManager.Instance.Game.Shop.WeeklyEmployeeCosts()))
            );
    }

    /// <summary>
    /// Label of the button for renting the advertised shop.
    /// </summary>
    public static string ShopRentButton()
    {
        return LocalizationService.Instance.GetTextByKey("startDayAdShopRent");
    }

    /// <summary>
    /// The shop name fills startDayAdShopTitle, and the whole title is colored with
    /// SHOP_TEXT_COLOR.
    /// </summary>
    public static string GenerateShopAdTitle(BaseShop baseShop)
    {
        return ColoredText(SHOP_TEXT_COLOR, ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAdShopTitle"), "shopName", LocalizationService.Instance.GetTextByKey("shopName" + baseShop.Id)));
    }

    /// <summary>
    /// Each stat is shown next to its difference from the current shop, computed as offered minus
    /// current by ColoredDifference, with no $ sign and in parentheses. For example, inventory 20
    /// against a current 15 gives a green '(+5)', and 10 against 15 gives a red '(-5)'. Equal
    /// values show a green '+0'. {nice} is a random Nice line.
    /// </summary>
    public static string GenerateShopAdDescription(BaseShop baseShop, BaseShop currentShop)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAdShopDescription")
            , new KeyValuePair<string, string>("nice", Nice())
            , new KeyValuePair<string, string>("location", baseShop.Position.GetLocalizedDescription())
            , new KeyValuePair<string, string>("fPoints", baseShop.FamePoints.ToString())
            , new KeyValuePair<string, string>("fPointsDiff", ColoredDifference(baseShop.FamePoints, currentShop.FamePoints, isPrice: false, parenthesis: true))
            , new KeyValuePair<string, string>("invSize", baseShop.InventorySize.ToString())
            , new KeyValuePair<string, string>("invSizeDiff", ColoredDifference(baseShop.InventorySize, currentShop.InventorySize, isPrice: false, parenthesis: true))
            , new KeyValuePair<string, string>("maxCustomers", baseShop.MaximumQueueSize.ToString())
            , new KeyValuePair<string, string>("maxCustomersDiff", ColoredDifference(baseShop.MaximumQueueSize, currentShop.MaximumQueueSize, isPrice: false, parenthesis: true))
            , new KeyValuePair<string, string>("workingLocations", baseShop.WorkingLocations.ToString())
            , new KeyValuePair<string, string>("workingLocationsDiff", ColoredDifference(baseShop.WorkingLocations, currentShop.WorkingLocations, isPrice: false, parenthesis: true))
            , new KeyValuePair<string, string>("startCost", Utils.GetLocalizedStringForNumber(baseShop.Price))
            , new KeyValuePair<string, string>("wCost", Utils.GetLocalizedStringForNumber(baseShop.WeeklyPrice))
            , new KeyValuePair<string, string>("wCostDiff", ColoredDifference(baseShop.WeeklyPrice, currentShop.WeeklyPrice, isPrice: false, parenthesis: true))
            );
    }

    /// <summary>
    /// Event text, a blank line, then the effect summary in square brackets, built from the event's
    /// ValueMax and Life. additionalDetails reaches {details} only for effects whose template has
    /// one.
    /// </summary>
    public static string GenerateEventAdDescription(DirectEvent directEvent, string additionalDetails = null)
    {
        return DirectEventDescription(directEvent) + "\n\n[" + GenerateEventEffectDescription(directEvent.Effect, directEvent.ValueMax, directEvent.Life, additionalDetails) + "]";
    }

    /// <summary>
    /// Titles and descriptions of direct events are keyed by the event id.
    /// </summary>
    public static string DirectEventTitle(DirectEvent directEvent)
    {
        return LocalizationService.Instance.GetTextByKey("directEventTitle" + directEvent.Id);
    }

    public static string DirectEventDescription(DirectEvent directEvent)
    {
        return LocalizationService.Instance.GetTextByKey("directEventDesc" + directEvent.Id);
    }

    /// <summary>
    /// Articles are keyed by their id, in the same way as direct events.
    /// </summary>
    public static string DummyAdTitle(Article article)
    {
        return LocalizationService.Instance.GetTextByKey("articleTitle" + article.Id);
    }

    public static string DummyAdDesc(Article article)
    {
        return LocalizationService.Instance.GetTextByKey("articleDesc" + article.Id);
    }

    /// <summary>
    /// Turns an effect, a value and a life into a sentence. Each win/lose pair shares one template
    /// and differs only in the won or lost word; the valuable word marks the rare-item cases.
    /// Counts of items, employees and skills are printed raw, and cash is localized. The four
    /// modifiers print the absolute value and let its sign pick a direction word. life is used only
    /// by the modifiers, through the nested eventLast text. Unlisted effects return '---'.
    /// </summary>
    public static string GenerateEventEffectDescription(EventEffect effect, int value, int life, string additionalDetails = null)
    {
        switch (effect)
        {
            case EventEffect.LOSE_RARE_ITEM:
                // {details} becomes ': ' plus additionalDetails when that is non-empty and empty
                // otherwise, so the colon appears only when there are details.
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectWinLoseItem")
                    , new KeyValuePair<string, string>("wonLost", LocalizationService.Instance.GetTextByKey("eventEffectLost"))
                    , new KeyValuePair<string, string>("eventValue", value + string.Empty)
                    , new KeyValuePair<string, string>("valuable", LocalizationService.Instance.GetTextByKey("eventEffectValuable"))
                    , new KeyValuePair<string, string>("details", (!string.IsNullOrEmpty(additionalDetails)) ? ": " + additionalDetails : string.Empty));
            // Same template as the rare-item loss, with {valuable} left empty.
            case EventEffect.LOSE_ITEM:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectWinLoseItem")
                    , new KeyValuePair<string, string>("wonLost", LocalizationService.Instance.GetTextByKey("eventEffectLost"))
                    , new KeyValuePair<string, string>("eventValue", value + string.Empty)
                    , new KeyValuePair<string, string>("valuable", string.Empty)
                    , new KeyValuePair<string, string>("details", (!string.IsNullOrEmpty(additionalDetails)) ? ": " + additionalDetails : string.Empty));
            case EventEffect.WIN_RARE_ITEM:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectWinLoseItem")
                    , new KeyValuePair<string, string>("wonLost", LocalizationService.Instance.GetTextByKey("eventEffectWon"))
                    , new KeyValuePair<string, string>("eventValue", value + string.Empty)
                    , new KeyValuePair<string, string>("valuable", LocalizationService.Instance.GetTextByKey("eventEffectValuable"))
                    , new KeyValuePair<string, string>("details", (!string.IsNullOrEmpty(additionalDetails)) ? ": " + additionalDetails : string.Empty));
            case EventEffect.WIN_ITEM:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectWinLoseItem")
                    , new KeyValuePair<string, string>("wonLost", LocalizationService.Instance.GetTextByKey("eventEffectWon"))
                    , new KeyValuePair<string, string>("eventValue", value + string.Empty)
                    , new KeyValuePair<string, string>("valuable", string.Empty)
                    , new KeyValuePair<string, string>("details", (!string.IsNullOrEmpty(additionalDetails)) ? ": " + additionalDetails : string.Empty));
            // Cash effects use localized number formatting and take no details.
            case EventEffect.LOSE_CASH:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectWinLoseCash")
                    , new KeyValuePair<string, string>("wonLost", LocalizationService.Instance.GetTextByKey("eventEffectLost"))
                    , new KeyValuePair<string, string>("eventValue", Utils.GetLocalizedStringForNumber(value)));
            case EventEffect.WIN_CASH:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectWinLoseCash")
                    , new KeyValuePair<string, string>("wonLost", LocalizationService.Instance.GetTextByKey("eventEffectWon"))
                    , new KeyValuePair<string, string>("eventValue", Utils.GetLocalizedStringForNumber(value)));
            // Employee gains and losses share one template and print the count raw.
            case EventEffect.LOSE_EMP:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectWinLoseEmp")
                    , new KeyValuePair<string, string>("wonLost", LocalizationService.Instance.GetTextByKey("eventEffectLost"))
                    , new KeyValuePair<string, string>("eventValue", value + string.Empty)
                    , new KeyValuePair<string, string>("details", (!string.IsNullOrEmpty(additionalDetails)) ? ": " + additionalDetails : string.Empty));
            case EventEffect.WIN_EMP:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectWinLoseEmp")
                    , new KeyValuePair<string, string>("wonLost", LocalizationService.Instance.GetTextByKey("eventEffectWon"))
                    , new KeyValuePair<string, string>("eventValue", value + string.Empty)
                    , new KeyValuePair<string, string>("details", (!string.IsNullOrEmpty(additionalDetails)) ? ": " + additionalDetails : string.Empty));
            // Skill gains and losses share one template and print the amount raw.
            case EventEffect.LOSE_SKILL:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectWinLoseSkill")
                    , new KeyValuePair<string, string>("wonLost", LocalizationService.Instance.GetTextByKey("eventEffectLost"))
                    , new KeyValuePair<string, string>("eventValue", value + string.Empty)
                    , new KeyValuePair<string, string>("details", (!string.IsNullOrEmpty(additionalDetails)) ? ": " + additionalDetails : string.Empty));
            case EventEffect.WIN_SKILL:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectWinLoseSkill")
                    , new KeyValuePair<string, string>("wonLost", LocalizationService.Instance.GetTextByKey("eventEffectWon"))
                    , new KeyValuePair<string, string>("eventValue", value + string.Empty)
                    , new KeyValuePair<string, string>("details", (!string.IsNullOrEmpty(additionalDetails)) ? ": " + additionalDetails : string.Empty));
            // A value of 0 or below selects the less word, so zero reads as less. For example,
            // value -20 with life 3 fills eventValue 20, the less word, and an eventLast sentence
            // with eventLife 3. The inner ReplacePlaceholders runs first and hands finished text
            // to {eventLast}.
            case EventEffect.ITEM_PRICE_MOD:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectModItemPrice")
                    , new KeyValuePair<string, string>("eventValue", Mathf.Abs(value) + string.Empty)
                    , new KeyValuePair<string, string>("moreLess", LocalizationService.Instance.GetTextByKey((value > 0) ? "eventEffectMore" : "eventEffectLess"))
                    , new KeyValuePair<string, string>("eventLast", ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectLast"), "eventLife", life + string.Empty)));
            // Same shape as the price modifier, but the sign chooses increased or decreased
            // instead of more or less.
            case EventEffect.WEEKLY_COST_MOD:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectModWeeklyCosts")
                    , new KeyValuePair<string, string>("increasedDecreased", LocalizationService.Instance.GetTextByKey((value > 0) ? "eventEffectIncreased" : "eventEffectDecreased"))
                    , new KeyValuePair<string, string>("eventValue", Mathf.Abs(value) + string.Empty)
                    , new KeyValuePair<string, string>("eventLast", ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectLast"), "eventLife", life + string.Empty)));
            // Queue modifier: the absolute value with more or less, and the duration sentence.
            case EventEffect.QUEUE_MOD:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectModQueue")
                    , new KeyValuePair<string, string>("eventValue", Mathf.Abs(value) + string.Empty)
                    , new KeyValuePair<string, string>("moreLess", LocalizationService.Instance.GetTextByKey((value > 0) ? "eventEffectMore" : "eventEffectLess"))
                    , new KeyValuePair<string, string>("eventLast", ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectLast"), "eventLife", life + string.Empty)));
            // Fake modifier: increased or decreased by sign, the absolute value, and the duration
            // sentence.
            case EventEffect.FALSE_MOD:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectModFake")
                    , new KeyValuePair<string, string>("increasedDecreased", LocalizationService.Instance.GetTextByKey((value > 0) ? "eventEffectIncreased" : "eventEffectDecreased"))
                    , new KeyValuePair<string, string>("eventValue", Mathf.Abs(value) + string.Empty)
                    , new KeyValuePair<string, string>("eventLast", ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectLast"), "eventLife", life + string.Empty)));
            // Only the direction word is shown; the size of value and life are both ignored.
            case EventEffect.CHANGE_REP:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectChangeRep")
                    , new KeyValuePair<string, string>("increasedDecreased", LocalizationService.Instance.GetTextByKey((value > 0) ? "eventEffectIncreased" : "eventEffectDecreased")));
            // Positive values read better and all others worse; the single-item version also
            // accepts details.
            case EventEffect.CHANGE_ITEM_QUALITY:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectChangeItemQuality")
                    , new KeyValuePair<string, string>("betterWorse", LocalizationService.Instance.GetTextByKey((value > 0) ? "eventEffectBetter" : "eventEffectWorse"))
                    , new KeyValuePair<string, string>("details", (!string.IsNullOrEmpty(additionalDetails)) ? ": " + additionalDetails : string.Empty));
            case EventEffect.CHANGE_ITEM_QUALITY_ALL:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("eventEffectChangeItemQualityAll")
                    , new KeyValuePair<string, string>("betterWorse", LocalizationService.Instance.GetTextByKey((value > 0) ? "eventEffectBetter" : "eventEffectWorse")));
        }
        return "---";
    }

    public static string NoOngoingEvents()
    {
        return LocalizationService.Instance.GetTextByKey("notebookWorldDetailsNoEvents");
    }

    public static string OngoingEventTitle(DirectEvent directEvent)
    {
        return DirectEventTitle(directEvent);
    }

    /// <summary>
    /// The same effect summary as the event ad, without details or brackets.
    /// </summary>
    public static string OngoingEventDescription(DirectEvent directEvent)
    {
        return GenerateEventEffectDescription(directEvent.Effect, directEvent.ValueMax, directEvent.Life);
    }

    public static string PCStoryNoStory()
    {
        return LocalizationService.Instance.GetTextByKey("notebookPCStoryNoStory");
    }

    /// <summary>
    /// The key is built from the enum member's name via ToString, so renaming an EncounterOutcome
    /// member changes the key that is looked up.
    /// </summary>
    public static string OutcomeTitle(EncounterOutcome outcome)
    {
        return LocalizationService.Instance.GetTextByKey("EncounterOutcomeTitle" + outcome.ToString());
    }

    public static string OutcomeDescription(EncounterOutcome outcome)
    {
        return LocalizationService.Instance.GetTextByKey("EncounterOutcomeDescription" + outcome.ToString());
    }

    /// <summary>
    /// Five variants, OhReally1 to OhReally5.
    /// </summary>
    public static string OhReally()
    {
        int speechChoice = UnityEngine.Random.Range(1, 6);

        return LocalizationService.Instance.GetTextByKey("OhReally" + speechChoice);
    }

    /// <summary>
    /// Five variants, used for {nice} in the shop ad.
    /// </summary>
    static string Nice()
    {
        int speechChoice = UnityEngine.Random.Range(1, 6);
        return LocalizationService.Instance.GetTextByKey("Nice" + speechChoice);
    }

    /// <summary>
    /// Help titles in this group are wrapped in TUTORIAL_BLUE_COLOR; their descriptions are
    /// returned plain.
    /// </summary>
    public static string PCSkillsHelpTitle()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("helpSkillMainTitle"));
    }

    public static string PCSkillsDescription()
    {
        return LocalizationService.Instance.GetTextByKey("helpSkillMainDescription");
    }

    public static string PCLevRepHelpTitle()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("helpRepLevTitle"));
    }

    public static string PCLevRepHelpDescription()
    {
        return LocalizationService.Instance.GetTextByKey("helpRepLevDescription");
    }

    /// <summary>
    /// Skill names are uppercased with the current culture and colored red. Unlisted skills return
    /// 'ERROR'.
    /// </summary>
    public static string PCSingleSkillTitle(PCSkill skill)
    {
        switch (skill)
        {
            case PCSkill.COMPETENCE:
                return ColoredText(RED_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("charCustCompetenceName").ToUpper());
            case PCSkill.CHARISMA:
                return ColoredText(RED_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("charCustCharismaName").ToUpper());
            case PCSkill.INSIGHT:
                return ColoredText(RED_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("charCustInsightName").ToUpper());
            case PCSkill.LUCK:
                return ColoredText(RED_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("charCustLuckName").ToUpper());
        }

        return "ERROR";
    }

    /// <summary>
    /// Help text for each player skill; unlisted values return 'ERROR'.
    /// </summary>
    public static string PCSingleSkillDescription(PCSkill skill)
    {
        switch (skill)
        {
            case PCSkill.COMPETENCE:
                return LocalizationService.Instance.GetTextByKey("helpSkillCompetence");
            case PCSkill.CHARISMA:
                return LocalizationService.Instance.GetTextByKey("helpSkillCharisma");
            case PCSkill.INSIGHT:
                return LocalizationService.Instance.GetTextByKey("helpSkillInsight");
            case PCSkill.LUCK:
                return LocalizationService.Instance.GetTextByKey("helpSkillLuck");
        }

        return "ERROR";
    }

    public static string ScanNPCHelpTitle()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("scanNPCTitle"));
    }

    public static string ScanNPCHelpDescription()
    {
        return LocalizationService.Instance.GetTextByKey("scanNPCHelp");
    }

    /// <summary>
    /// Each title takes the color NPCSkillMethods.getColor returns for its skill; unlisted skills
    /// return 'ERROR'.
    /// </summary>
    public static string NPCDetailSingleTitle(NPCSkill skill)
    {
        switch (skill)
        {
            case NPCSkill.GREED:
                return ColoredText(NPCSkillMethods.getColor(NPCSkill.GREED), LocalizationService.Instance.GetTextByKey("scanNPCHelpGreedTitle"));
            case NPCSkill.COMPETENCE:
                return ColoredText(NPCSkillMethods.getColor(NPCSkill.COMPETENCE), LocalizationService.Instance.GetTextByKey("scanNPCHelpCompetenceTitle"));
            case NPCSkill.IMPATIENCE:
                return ColoredText(NPCSkillMethods.getColor(NPCSkill.IMPATIENCE), LocalizationService.Instance.GetTextByKey("scanNPCHelpImpatienceTitle"));
            case NPCSkill.COLLECTOR:
                return ColoredText(NPCSkillMethods.getColor(NPCSkill.COLLECTOR), LocalizationService.Instance.GetTextByKey("scanNPCHelpCollectiblesTitle"));
        }

        return "ERROR";
    }

    public static string NPCDetailSingleDescription(NPCSkill skill)
    {
        switch (skill)
        {
            case NPCSkill.GREED:
                return LocalizationService.Instance.GetTextByKey("scanNPCHelpGreedDesc");
            case NPCSkill.COMPETENCE:
                return LocalizationService.Instance.GetTextByKey("scanNPCHelpCompetenceDesc");
            case NPCSkill.IMPATIENCE:
                return LocalizationService.Instance.GetTextByKey("scanNPCHelpImpatienceDesc");
            case NPCSkill.COLLECTOR:
                return LocalizationService.Instance.GetTextByKey("scanNPCHelpCollectiblesDesc");
        }

        return "ERROR";
    }

    public static string MyStoryHelpTitle()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("notebookPCStoryTitle"));
    }

    public static string MyStoryHelpDescription()
    {
        return LocalizationService.Instance.GetTextByKey("myStoryDescription");
    }

    public static string GPGMenuHelpTitle()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("GPGMenuHelpTitle"));
    }

    /// <summary>
    /// Appends the iOS addon sentence, after a space, only when Utils.IsIOSPlatformOrTarget returns
    /// true.
    /// </summary>
    public static string GPGMenuHelpDescription()
    {
        string description = LocalizationService.Instance.GetTextByKey("GPGMenuHelpDescription");
        if (Utils.IsIOSPlatformOrTarget())
        {
            description += " " + LocalizationService.Instance.GetTextByKey("GPGMenuHelpDescriptionIOSAddon");
        }
        return description;
    }

    /// <summary>
    /// Plain 'points / threshold' with no localization; for example, 120 and 300 give '120 / 300'.
    /// </summary>
    public static string ExperienceSlider(int famePoints, int levelThreshold)
    {
        return famePoints + " / " + levelThreshold;
    }

    public static string TopLevelReached()
    {
        return LocalizationService.Instance.GetTextByKey("notebookPcLevelTopLevel");
    }

    /// <summary>
    /// The key is notebookPcLevel plus the level's GetDescription result; GetReputationLevelName
    /// follows the same pattern.
    /// </summary>
    public static string GetLevelName(PCLevel level)
    {
        return LocalizationService.Instance.GetTextByKey("notebookPcLevel" + level.GetDescription());
    }

    public static string GetReputationLevelName(PCReputation level)
    {
        return LocalizationService.Instance.GetTextByKey("notebookPcReputation" + level.GetDescription());
    }

    public static string AvailableInStartDay()
    {
        return LocalizationService.Instance.GetTextByKey("notebookPcSkillOnlyMorning");
    }

    /// <summary>
    /// The insight name goes into {insight} in red, without the uppercasing PCSingleSkillTitle
    /// applies.
    /// </summary>
    public static string WishMoreInsight()
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("scanNPCTraitsMissing"), "insight", ColoredText(RED_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("charCustInsightName")));
    }

    public static string PCSkillIncrementButtonPrefix()
    {
        return LocalizationService.Instance.GetTextByKey("notebookPcSkillPlusOne");
    }

    public static string OhNo()
    {
        return LocalizationService.Instance.GetTextByKey("OhNo1");
    }

    public static string CongratsTitle()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("genericUseCongrats"));
    }

    public static string Ok()
    {
        return LocalizationService.Instance.GetTextByKey("genericUseOk");
    }

    public static string Wait()
    {
        return LocalizationService.Instance.GetTextByKey("genericUseWait");
    }

    public static string OperationInProgress()
    {
        return LocalizationService.Instance.GetTextByKey("genericUseOperationInProgress");
    }

    public static string OperationCompleted()
    {
        return LocalizationService.Instance.GetTextByKey("genericUseOperationCompleted");
    }

    public static string OperationFailed()
    {
        return LocalizationService.Instance.GetTextByKey("genericUseOperationFailed");
    }

    public static string Warning()
    {
        return LocalizationService.Instance.GetTextByKey("genericUseWarning");
    }

    /// <summary>
    /// {moreEmp} is one of two endings chosen by PremiumPostFix from isUpgradableInPremium.
    /// </summary>
    public static string AlreadyHaveEmployee(bool isUpgradableInPremium)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAdEmpAlreadyHave"), "moreEmp", PremiumPostFix(isUpgradableInPremium));
    }

    static string PremiumPostFix(bool isUpgradableInPremium)
    {
        return isUpgradableInPremium ? LocalizationService.Instance.GetTextByKey("startDayAdEmpMoreEmpInPremium") : LocalizationService.Instance.GetTextByKey("startDayAdEmpNoMoreEmp");
    }

    public static string NotEnoughMoney()
    {
        return LocalizationService.Instance.GetTextByKey("genericUseNotEnoughMoney");
    }

    public static string NoFreeWorkingLocations()
    {
        return LocalizationService.Instance.GetTextByKey("startDayAdEmpNoFreePositions");
    }

    public static string NotEnoughWorkingLocations()
    {
        return LocalizationService.Instance.GetTextByKey("startDayAdEmpNoWorkingPositions");
    }

    public static string NotEnoughInventorySpace()
    {
        return LocalizationService.Instance.GetTextByKey("startDayAdShopNoInvSpace");
    }

    public static string NotEnoughInventory()
    {
        return LocalizationService.Instance.GetTextByKey("NotEnoughInventory1");
    }

    /// <summary>
    /// The skill name passed in is shown in red inside {skill}.
    /// </summary>
    public static string SkillIncrementSuccess(string skillName)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("notebookPcSkillIncrementExecuted"), "skill", ColoredText(RED_TEXT_COLOR, skillName));
    }

    public static string MaxPCSkillLevelReached()
    {
        return LocalizationService.Instance.GetTextByKey("notebookPcSkillMaxLevel");
    }

    public static string PleaseFillInfo()
    {
        return LocalizationService.Instance.GetTextByKey("charCustFillInfo");
    }

    public static string StillPointsToAssign()
    {
        return LocalizationService.Instance.GetTextByKey("charCustStillPointsToAssign");
    }

    public static string NewShop()
    {
        return LocalizationService.Instance.GetTextByKey("startDayAdShopJustMoved");
    }

    /// <summary>
    /// {empType} is the raw getDescription text, not capitalized as in GenerateNPCAdTitle.
    /// </summary>
    public static string NewEmployee(Employee employee)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAdEmpJustHired"), "empType", EmployeeTypeMethods.getDescription(employee.EmployeeType));
    }

    public static string JobDone()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("notebookItemJobDone"));
    }

    public static string BeginTask()
    {
        return LocalizationService.Instance.GetTextByKey("notebookItemTaskBegin");
    }

    public static string StopTask()
    {
        return LocalizationService.Instance.GetTextByKey("notebookEmpStopTask");
    }

    public static string FireEmployee()
    {
        return LocalizationService.Instance.GetTextByKey("notebookEmpFire");
    }

    /// <summary>
    /// Builds the report for a finished employee task as space-separated sentences in a fixed
    /// order. First comes who worked on which item. Experts add a treasure note and an authentic or
    /// fake verdict. Then comes the new estimated price with its change, and forgers finally add
    /// their cost in red.
    /// </summary>
    public static string JobDoneDescription(Employee employee, InventoryItem inventoryItem, EmployeeTask task)
    {
        string employeeTaskDone = ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("notebookItemJobDoneDesc")
            , new KeyValuePair<string, string>("employ", ToUpperCaseFirstLetter(EmployeeTypeMethods.getDescription(employee.EmployeeType)) + " " + employee.Generality.Name)
            , new KeyValuePair<string, string>("item", LocalizedItemName(inventoryItem.Item.BaseItem.Id)));

        // Only experts report treasure and authenticity. The verdict follows the inventory entry's
        // IdentifiedAsCounterfeit flag, not the item's Authentic flag.
        if (employee.EmployeeType == EmployeeType.EXPERT)
        {
            if (task.Treasure)
            {
                employeeTaskDone += " " + LocalizationService.Instance.GetTextByKey("notebookItemJobDoneTreasureFound");
            }

            if (inventoryItem.IdentifiedAsCounterfeit)
            {
                employeeTaskDone += " " + ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("notebookItemJobDoneFake"), "fake", ColoredText(RED_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("notebookItemJobDoneFakeWord").ToLower()));
            }
            else
            {
                employeeTaskDone += " " + ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("notebookItemJobDoneAuthentic"), "authentic", ColoredText(GREEN_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("notebookItemJobDoneAuthWord")));
            }
        }
        // The change is shown only when both the new and the previous estimate are positive. For
        // example, 500 after 400 gives ' (+ $ 100)' in green, while a first estimate after 0 shows
        // no change.
        string priceDifference = (inventoryItem.EstimatedPrice > 0 && inventoryItem.PreviousEstimatedPrice > 0) ? " " + ColoredDifference(inventoryItem.EstimatedPrice, inventoryItem.PreviousEstimatedPrice) : string.Empty;
        // An estimate of 0 prints the localized unknown word instead of a money amount.
        employeeTaskDone += " " + ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("notebookItemJobDoneNewEstPrice")
            , new KeyValuePair<string, string>("price", (inventoryItem.EstimatedPrice == 0) ? LocalizationService.Instance.GetTextByKey("notebookItemJobDoneUnkownWord") : Utils.GetLocalizedStringForMoney(inventoryItem.EstimatedPrice))
            , new KeyValuePair<string, string>("priceDifference", priceDifference));

        // Forgers also report the task cost as money in red.
        if (employee.EmployeeType == EmployeeType.FORGER)
        {
            employeeTaskDone += " " + ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("notebookItemJobDoneFakeCreated"), "cost", ColoredText(RED_TEXT_COLOR, Utils.GetLocalizedStringForMoney(task.Cost)));
        }

        return employeeTaskDone;
    }

    public static string JobRequested()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("notebookItemTaskRequested"));
    }

    /// <summary>
    /// Forgers use their own template. Both templates receive the type description, first name,
    /// task length from employee.GetTaskLife(item) and the cost as a localized number.
    /// </summary>
    public static string JobRequestedDescription(Employee employee, Item item, int cost)
    {
        string requestedDescription =  (employee.EmployeeType == EmployeeType.FORGER) ? LocalizationService.Instance.GetTextByKey("notebookItemForgeRequestedDesc") : LocalizationService.Instance.GetTextByKey("notebookItemTaskRequestedDesc");
        return ReplacePlaceholders(requestedDescription
            , new KeyValuePair<string, string>("empType", EmployeeTypeMethods.getDescription(employee.EmployeeType))
            , new KeyValuePair<string, string>("empName", employee.Generality.Name)
            , new KeyValuePair<string, string>("taskLife", employee.GetTaskLife(item) + string.Empty)
            , new KeyValuePair<string, string>("taskCost", Utils.GetLocalizedStringForNumber(cost)));
    }

    public static string JobTaken()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("notebookItemJobTaken"));
    }

    public static string JobTakenDescription(EmployeeTask task)
    {
        return LocalizationService.Instance.GetTextByKey("notebookItemJobTakenDesc");
    }

    public static string PreFailHelpTitle()
    {
        return LocalizationService.Instance.GetTextByKey("PreFailHelpTitle");
    }

    /// <summary>
    /// {price} is the fixed GameManager.PRE_FAIL_HELP_CASH_AMOUNT, and {helpTimes} is the count
    /// passed in.
    /// </summary>
    public static string PreFailHelpDescription(int timesAvailable)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("PreFailHelpDescription")
            , new KeyValuePair<string, string>("price", Utils.GetLocalizedStringForNumber(GameManager.PRE_FAIL_HELP_CASH_AMOUNT))
            , new KeyValuePair<string, string>("helpTimes", timesAvailable.ToString()));
    }

    /// <summary>
    /// {taskLife} is the task's remaining Life, printed raw.
    /// </summary>
    public static string ItemUnderTask(EmployeeTask task)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("notebookItemUnderTask"), "taskLife", task.Life + string.Empty);
    }

    /// <summary>
    /// Only the three task types have names; any other type returns 'ERROR'.
    /// </summary>
    public static string GetTaskName(EmployeeType employeeType)
    {
        switch (employeeType)
        {
            case EmployeeType.EXPERT:
                return LocalizationService.Instance.GetTextByKey("notebookItemEstimating");
            case EmployeeType.RESTORER:
                return LocalizationService.Instance.GetTextByKey("notebookItemRepairing");
            case EmployeeType.FORGER:
                return LocalizationService.Instance.GetTextByKey("notebookItemForging");
        }

        return "ERROR";
    }

    /// <summary>
    /// The task's remaining Life fills {daysLeft}.
    /// </summary>
    public static string EmployeeUnderTask(EmployeeTask task)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("notebookEmpOnTask"), "daysLeft", task.Life.ToString());
    }

    /// <summary>
    /// The win thresholds come from GameManager constants and are formatted with
    /// Utils.GetLocalizedStringForNumber.
    /// </summary>
    public static string WinConditionCashDescription()
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("endGameWinDescriptionCash"), "winCash", Utils.GetLocalizedStringForNumber(GameManager.CASH_TO_WIN));
    }

    public static string WinConditionDayDescription()
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("endGameWinDescriptionDay"), "winDays", Utils.GetLocalizedStringForNumber(GameManager.DAYS_TO_WIN));
    }

    public static string WinConditionLevelDescription()
    {
        return LocalizationService.Instance.GetTextByKey("endGameWinDescriptionLevelLite");
    }

    public static string LoseConditionCashDescription()
    {
        return LocalizationService.Instance.GetTextByKey("endGameLoseDescriptionCash");
    }

    public static string LoseConditionShopClosedDescription()
    {
        return LocalizationService.Instance.GetTextByKey("endGameLoseDescriptionShopClosed");
    }

    public static string LoseConditionPrisonDescription()
    {
        return LocalizationService.Instance.GetTextByKey("endGameLoseDescriptionPrison");
    }

    public static string LoseConditionTakenByMafiaDescription()
    {
        return LocalizationService.Instance.GetTextByKey("endGameLoseDescriptionTakenByMafia");
    }

    /// <summary>
    /// The confirmation names the employee by full name; USureFireEmp does the same.
    /// </summary>
    public static string USureStopTask(Employee employee)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("notebookEmpUSureStopTask"), "empName", employee.Generality.getFullName());
    }

    public static string USureFireEmp(Employee emp)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("notebookEmpUSureFire"), "empName", emp.Generality.getFullName());
    }

    public static string GetRewardEffectTitle()
    {
        return ColoredText(INVENTORY_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("startDayAdFreeGift"));
    }

    public static string GetRewardEffectDescription()
    {
        return LocalizationService.Instance.GetTextByKey("startDayAdFreeGiftDescription");
    }

    public static string ConnectionProblemDescription()
    {
        return LocalizationService.Instance.GetTextByKey("ConnectionProblemDescription");
    }

    public static string ConnectionChecking()
    {
        return LocalizationService.Instance.GetTextByKey("ConnectionChecking");
    }

    public static string TutorialTipTitle()
    {
        return LocalizationService.Instance.GetTextByKey("TutorialTipTitle");
    }

    /// <summary>
    /// Each tip has its own key; unlisted tips return 'ERROR'.
    /// </summary>
    public static string TutorialTipText(TutorialTip tutorialTip)
    {
        switch (tutorialTip)
        {
            case TutorialTip.MAIN_GAME:
                return LocalizationService.Instance.GetTextByKey("TutorialTipMainGame");
            case TutorialTip.START_DAY:
                return LocalizationService.Instance.GetTextByKey("TutorialTipStartDay");
            case TutorialTip.EMPLOYEES:
                return LocalizationService.Instance.GetTextByKey("TutorialTipEmployees");
            case TutorialTip.INVENTORY:
                // {rarityList} gets the six rarity names from common to mythic, each in its
                // rarity's color, joined by ' - ' and ending with a period.
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("TutorialTipInventory"), "rarityList",
                    ColoredText(Rarity.COMMON.getColor(), LocalizationService.Instance.GetTextByKey("itemRarityCommon")) + " - " +
                    ColoredText(Rarity.UNCOMMON.getColor(), LocalizationService.Instance.GetTextByKey("itemRarityUncommon")) + " - " +
                    ColoredText(Rarity.RARE.getColor(), LocalizationService.Instance.GetTextByKey("itemRarityRare")) + " - " +
                    ColoredText(Rarity.EPIC.getColor(), LocalizationService.Instance.GetTextByKey("itemRarityEpic")) + " - " +
                    ColoredText(Rarity.LEGENDARY.getColor(), LocalizationService.Instance.GetTextByKey("itemRarityLegendary")) + " - " +
                    ColoredText(Rarity.MYTHIC.getColor(), LocalizationService.Instance.GetTextByKey("itemRarityMythic")) + ".");
            case TutorialTip.PG_DETAILS:
                return LocalizationService.Instance.GetTextByKey("TutorialTipPCDetails");
            case TutorialTip.EVENTS:
                return LocalizationService.Instance.GetTextByKey("TutorialTipsEvents");
            case TutorialTip.END_DAY:
                return LocalizationService.Instance.GetTextByKey("TutorialTipEndDay");
            case TutorialTip.SELL_FAKE:
                return LocalizationService.Instance.GetTextByKey("TutorialTipFake");
            case TutorialTip.LETS_DEAL:
                return LocalizationService.Instance.GetTextByKey("TutorialTipLetsDeal");
            case TutorialTip.RECURRENT:
                return LocalizationService.Instance.GetTextByKey("TutorialTipRecurrent");
            case TutorialTip.LOCK_ITEM:
                return LocalizationService.Instance.GetTextByKey("TutorialTipItemLock");
        }

        return "ERROR";
    }

    public static string RateUs()
    {
        return LocalizationService.Instance.GetTextByKey("RateUs");
    }

    public static string NoHiredEmployees()
    {
        return LocalizationService.Instance.GetTextByKey("notebookEmpNoEmp");
    }

    public static string NoItemsInInventory()
    {
        return LocalizationService.Instance.GetTextByKey("notebookItemNoItems");
    }

    /// <summary>
    /// Only WIN_CASH rewards have a title; every other effect returns 'ERROR'.
    /// </summary>
    public static string RewardAdTitle(RewardEvent reward)
    {
        switch (reward.Effect)
        {
            case EventEffect.WIN_CASH:
                return LocalizationService.Instance.GetTextByKey("startDayAdFreeGiftCashTitle");
        }
        return "ERROR";
    }

    /// <summary>
    /// {cash} shows reward.EffectValue as a localized number; effects other than WIN_CASH return
    /// 'ERROR'.
    /// </summary>
    public static string RewardAdDescription(RewardEvent reward, string itemName)
    {
        switch (reward.Effect)
        {
            case EventEffect.WIN_CASH:
                return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAdFreeGiftCashDesc"), "cash", Utils.GetLocalizedStringForNumber(reward.EffectValue));
        }
        return "ERROR";
    }

    public static string AdRewardFailed()
    {
        return LocalizationService.Instance.GetTextByKey("AdRewardFailed");
    }

    public static string GetAuctionAdTitle(AuctionType auctionType)
    {
        switch (auctionType)
        {
            case AuctionType.TO_BUY:
                return LocalizationService.Instance.GetTextByKey("startDayAdAuctionToBuy");
            case AuctionType.TO_SELL:
                return LocalizationService.Instance.GetTextByKey("startDayAdAuctionToSell");
        }

        return "ERROR";
    }

    /// <summary>
    /// TO_BUY fills {itemsNumber} with the raw count, TO_SELL uses fixed text, and any other type
    /// logs an error and uses 'ERROR'. When isDisabled is true, the level-limit sentence is
    /// appended directly with no separator, naming requiredLevel through GetLevelName.
    /// </summary>
    public static string GetAuctionAdDescription(AuctionEvent auctionEvent, bool isDisabled, PCLevel requiredLevel)
    {
        string auctionDescription = string.Empty;

        switch (auctionEvent.AuctionType)
        {
            case AuctionType.TO_BUY:
                auctionDescription += ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAdAuctionToBuyDescription"), "itemsNumber", auctionEvent.ItemsNumber + string.Empty);
                break;
            case AuctionType.TO_SELL:
                auctionDescription += LocalizationService.Instance.GetTextByKey("startDayAdAuctionToSellDescription");
                break;
            default:
                Debug.LogError("Unknown Auction Type " + auctionEvent);
                auctionDescription += "ERROR";
                break;
        }

        if (isDisabled)
        {
            auctionDescription += ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAdAuctionDescriptionLimit"), "fameLevel", GetLevelName(requiredLevel));
        }

        return auctionDescription;
    }

    /// <summary>
    /// Button label for each auction type; unlisted types return 'ERROR'.
    /// </summary>
    public static string GetAuctionAdButtonLabel(AuctionType auctionType)
    {
        switch (auctionType)
        {
            case AuctionType.TO_BUY:
                return LocalizationService.Instance.GetTextByKey("startDayAdAuctionJoin");
            case AuctionType.TO_SELL:
                return LocalizationService.Instance.GetTextByKey("startDayAdAuctionSell");
        }

        return "ERROR";
    }

    public static string GetAuctionWantToSellThisItemTitle()
    {
        return LocalizationService.Instance.GetTextByKey("startDayAdAuctionToSell");
    }

    public static string GetAuctionWantToSellThisItemDescription()
    {
        return LocalizationService.Instance.GetTextByKey("startDayAuctionWantToSellThisItemDescription");
    }

    public static string GetAuctionWantToQuitTitle()
    {
        return ColoredText(RED_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("genericUseWarning"));
    }

    public static string GetAuctionWantToQuitDescription()
    {
        return LocalizationService.Instance.GetTextByKey("startDayAuctionWantToQuitDescription");
    }

    public static string GetAuctionItemSoldOnAuctionTitle()
    {
        return LocalizationService.Instance.GetTextByKey("genericUseOperationCompleted");
    }

    public static string GetAuctionItemSoldOnAuctionDescription()
    {
        return LocalizationService.Instance.GetTextByKey("startDayAuctionItemSoldOnAuctionDescription");
    }

    public static string AuctionSellResultTitle()
    {
        return LocalizationService.Instance.GetTextByKey("startDayAuctionSellResultTitle");
    }

    /// <summary>
    /// Authentic items report the estimate, the selling price and the gain over the price paid.
    /// Fakes report the fake word in red, then a bracketed reputation line after a blank line.
    /// </summary>
    public static string AuctionSellResultDescription(AuctionSell auction)
    {
        string auctionResultDescription;
        if (auction.ItemOnAuction.Item.Authentic)
        {
            // Gain is selling price minus paid price. For example, selling for 900 after paying
            // 600 gives ' (+ $ 300)' in green, and a loss shows a red minus.
            string gainValue = " " + ColoredDifference(auction.ItemOnAcutionSellingPrice, auction.ItemOnAuction.Payed);
            auctionResultDescription = ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAuctionSellResultDescriptionAuthentic")
                , new KeyValuePair<string, string>("itemName", LocalizedItemName(auction.ItemOnAuction.Item.BaseItem.Id))
                , new KeyValuePair<string, string>("estimatedValue", ItemEstimatedValue(auction.ItemOnAuction.EstimatedPrice))
                , new KeyValuePair<string, string>("sellingPrice", Utils.GetLocalizedStringForMoney(auction.ItemOnAcutionSellingPrice))
                , new KeyValuePair<string, string>("gainValue", gainValue));
        }
        else
        {
            auctionResultDescription = ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAuctionSellResultDescriptionFake")
                , new KeyValuePair<string, string>("itemName", LocalizedItemName(auction.ItemOnAuction.Item.BaseItem.Id))
                , new KeyValuePair<string, string>("fake", ColoredText(RED_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("notebookItemJobDoneFakeWord").ToLower())));
            // Reuses GenerateEventEffectDescription with CHANGE_REP, where only the sign of
            // PCReputationMethods.REP_CHANGE_AUCTION_SELL_FAKE matters and life 0 is ignored.
            auctionResultDescription += "\n\n[" + GenerateEventEffectDescription(EventEffect.CHANGE_REP, PCReputationMethods.REP_CHANGE_AUCTION_SELL_FAKE, 0) + "]";
        }
        return auctionResultDescription;
    }

    /// <summary>
    /// The bid is formatted as money into {bidValue}.
    /// </summary>
    public static string BidText(int bidValue)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAuctionBid"), "bidValue", Utils.GetLocalizedStringForMoney(bidValue));
    }

    public static string GetAuctionBidder(string currentBidder)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAuctionBidder"), "currentBidder", currentBidder);
    }

    public static string AuctionEndedTitle()
    {
        return ColoredText(GREEN_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("startDayAuctionEndedTitle"));
    }

    /// <summary>
    /// The winning bid as money and the bidder's name fill the ending text.
    /// </summary>
    public static string AuctionEndedDescription(int currentBid, string currentBidder)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("startDayAuctionEndedDescription"), new KeyValuePair<string, string>("currentBid", Utils.GetLocalizedStringForMoney(currentBid)), new KeyValuePair<string, string>("currentBidder", currentBidder));
    }

    public static string AuctionSureToExitTitle()
    {
        return ColoredText(RED_TEXT_COLOR, LocalizationService.Instance.GetTextByKey("genericUseWarning"));
    }

    public static string AuctionSureToExitDescription()
    {
        return LocalizationService.Instance.GetTextByKey("startDayAuctionSureToExitDescription");
    }

    /// <summary>
    /// {brainWashNum} shows the game's BrainwashAvailable count as read at call time, so the label
    /// must be rebuilt after that count changes.
    /// </summary>
    public static string Brainwash()
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("baloonButtonBrainwash"), "brainWashNum", GameManager.Instance.Game.BrainwashAvailable + string.Empty);
    }

    public static string BrainwashTitle()
    {
        return LocalizationService.Instance.GetTextByKey("brainwashTitle");
    }

    public static string BrainwashDescription()
    {
        return LocalizationService.Instance.GetTextByKey("brainwashDesc");
    }

    public static string JustOneMoreDay()
    {
        return LocalizationService.Instance.GetTextByKey("mainMenuJustOneMore");
    }

    public static string Continue()
    {
        return LocalizationService.Instance.GetTextByKey("genericUseContinue");
    }

    public static string MainMenuOverrideSaveTitle()
    {
        return LocalizationService.Instance.GetTextByKey("mainMenuOverrideTitle");
    }

    public static string MainMenuOverrideSaveDescription()
    {
        return LocalizationService.Instance.GetTextByKey("mainMenuOverrideDescription");
    }

    public static string InfiniteModeTitle()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("mainMenuInfiniteModeTitle"));
    }

    public static string InfiniteModeDescription()
    {
        return LocalizationService.Instance.GetTextByKey("mainMenuInfiniteModeDescription");
    }

    public static string ConfirmSkillIncrementTitle()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("notebookPcSkillIncrement"));
    }

    /// <summary>
    /// The cost is PCManager's increment price for the player's current value of that skill, read
    /// from GameManager when called.
    /// </summary>
    public static string ConfirmSkillIncrementDescription(PCSkill pcSkill)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("notebookPcSkillIncrementDesc")
            , new KeyValuePair<string, string>("skill", ColoredText(RED_TEXT_COLOR, pcSkill.getLocalizedDescription()))
            , new KeyValuePair<string, string>("cost", Utils.GetLocalizedStringForNumber(PCManager.Instance.GetSkillIncrementPrice(GameManager.Instance.Game.Pc.GetPCSkillValue(pcSkill)))));
    }

    /// <summary>
    /// {expertNum} shows the game's CallExpertAvailable count as read at call time.
    /// </summary>
    public static string CallExpert()
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("scanItemAskExpert"), "expertNum", GameManager.Instance.Game.CallExpertAvailable + string.Empty);
    }

    public static string ExpertOnDuty()
    {
        return LocalizationService.Instance.GetTextByKey("scanItemExpertOnDuty");
    }

    public static string CallexpertWindowTitle()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("scanItemExpertOpinionTitle"));
    }

    /// <summary>
    /// A shared prefix naming the item, used by both the failure and the normal expert window.
    /// </summary>
    static string CallExpertWindowDescriptionPrefix(string itemName)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("scanItemExpertOpinionDescPrefix"), "item", itemName);
    }

    public static string CallExpertFailWindowDescription(string itemName)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("scanItemExpertOpinionFailDesc"), "prefix", CallExpertWindowDescriptionPrefix(itemName));
    }

    /// <summary>
    /// Fills five parts: the item prefix, a sure or unsure phrase, the expert's estimate as money,
    /// the player's earlier estimate ('$ ???' when 0), and the fake verdict.
    /// </summary>
    public static string CallExpertWindowDescription(int estimate, int myEstimate, bool isRecognizedAsFake, string itemName, bool expertIsMoreCompetent)
    {
        return ReplacePlaceholders(LocalizationService.Instance.GetTextByKey("scanItemExpertOpinionDesc")
            , new KeyValuePair<string, string>("prefix", CallExpertWindowDescriptionPrefix(itemName))
            , new KeyValuePair<string, string>("isSure", ExpertIsSure(expertIsMoreCompetent))
            , new KeyValuePair<string, string>("price", Utils.GetLocalizedStringForMoney(estimate))
            , new KeyValuePair<string, string>("oldEstimate", ItemEstimatedValue(myEstimate))
            , new KeyValuePair<string, string>("isFake", ExpertIsFake(isRecognizedAsFake)));
    }

    static string ExpertIsSure(bool expertIsMoreCompetent)
    {
        return (expertIsMoreCompetent) ? LocalizationService.Instance.GetTextByKey("scanItemExpertOpinionIsSure1") : LocalizationService.Instance.GetTextByKey("scanItemExpertOpinionIsSure2");
    }

    public static string ExpertIsFake(bool isFake)
    {
        return (isFake) ? LocalizationService.Instance.GetTextByKey("scanItemExpertOpinionIsFake") : LocalizationService.Instance.GetTextByKey("scanItemExpertOpinionIsNotFake");
    }

    public static string ExpertRightButton()
    {
        return LocalizationService.Instance.GetTextByKey("scanItemExpertOpinionRight");
    }

    public static string ExpertWrongButton()
    {
        return LocalizationService.Instance.GetTextByKey("scanItemExpertOpinionWrong");
    }

    /// <summary>
    /// Layout: the capitalized description, a blank line, then rarity, condition and estimated
    /// value on separate lines. A paid line is added only when payed is nonzero.
    /// </summary>
    public static string ScannedItemDescription(Item item, int estPrice, int payed)
    {
        string description = ToUpperCaseFirstLetter(item.Description) + "\n\n" + ItemDetailsRarity(item) + "\n" + ItemDetailsConditions(item) + "\n" + ItemDetailsEstValue(estPrice);
        if (payed != 0)
        {
            description += "\n" + ItemDetailsPaid(payed);
        }
        return description;
    }

    /// <summary>
    /// Reads the NPC of the trade in progress from TradeManager.Instance.TradeService, so it needs
    /// an active trade. The role text is colored with NPC.GetBuySellColor.
    /// </summary>
    public static string ItemDetailsWhat()
    {
        return ColoredText(NPC.GetBuySellColor(TradeManager.Instance.TradeService.Npc.Type), PCBuySellIng(TradeManager.Instance.TradeService.Npc.Type));
    }

    /// <summary>
    /// Rarity and condition each use the color and description their own enum methods return.
    /// </summary>
    public static string ItemDetailsRarity(Item item)
    {
        return LocalizationService.Instance.GetTextByKey("itemDetailsRarity") + " " + ColoredText(item.FinalRarity.getColor(), item.FinalRarity.getDescription());
    }

    public static string ItemDetailsConditions(Item item)
    {
        return LocalizationService.Instance.GetTextByKey("itemDetailsConditions") + " " + ColoredText(item.Quality.getColor(), item.Quality.getDescription());
    }

    public static string ItemDetailsEstValue(int currentEstimate)
    {
        return LocalizationService.Instance.GetTextByKey("itemDetailsEstPrice") + " " + ItemEstimatedValue(currentEstimate);
    }

    public static string ItemDetailsPaid(int pricePaid)
    {
        return LocalizationService.Instance.GetTextByKey("itemDetailsPaid") + " " + Utils.GetLocalizedStringForMoney(pricePaid);
    }

    /// <summary>
    /// Zero means not yet estimated and shows '$ ???'. Every other value, including negatives, goes
    /// through Utils.GetLocalizedStringForMoney.
    /// </summary>
    static string ItemEstimatedValue(int estimatedValue)
    {
        return (estimatedValue == 0) ? "$ ???" : Utils.GetLocalizedStringForMoney(estimatedValue);
    }

    public static string TrashItemTitle()
    {
        return LocalizationService.Instance.GetTextByKey("notebookItemTrash");
    }

    public static string TrashItemDescription()
    {
        return LocalizationService.Instance.GetTextByKey("notebookItemTrashDesc");
    }

    public static string NextLevelReachedTitle()
    {
        return ColoredText(TUTORIAL_BLUE_COLOR, LocalizationService.Instance.GetTextByKey("NextLevelReachedTitle"));
    }

    public static string NextLevelReachedDescription()
    {
        return LocalizationService.Instance.GetTextByKey("NextLevelReachedDescription");
    }

    /// <summary>
    /// The key is recurrentNPC_ plus the enum member's name, so renaming a member changes the
    /// lookup.
    /// </summary>
    public static string GetEncounterNPCName(EncounterNPC encounterNPC)
    {
        return LocalizationService.Instance.GetTextByKey("recurrentNPC_" + encounterNPC.ToString());
    }

    /// <summary>
    /// The leading space lets the tag follow choice text directly. For example, value 50 with gain
    /// false gives ' [-' followed by the money text and ']'.
    /// </summary>
    public static string DialogueChoiceWithCashChange(int value, bool gain)
    {
        return " [" + (gain ? "+" : "-") + Utils.GetLocalizedStringForMoney(value) + "]";
    }

    /// <summary>
    /// Like the cash tag, but with a localized count followed by the localized item word.
    /// </summary>
    public static string DialogueChoiceWithInvChange(int value, bool gain)
    {
        return " [" + (gain ? "+" : "-") + Utils.GetLocalizedStringForNumber(value) + " " + LocalizationService.Instance.GetTextByKey("genericUseItem") + "]";
    }

    /// <summary>
    /// The sign and wording of the change come from PCReputationMethods.GetReputationChangeText.
    /// </summary>
    public static string DialogueChoiceWithRepChange(int value)
    {
        return " [" + PCReputationMethods.GetReputationChangeText(value) + " " + LocalizationService.Instance.GetTextByKey("genericUseRep") + "]";
    }

    /// <summary>
    /// The skill name is uppercased and bracketed, with a trailing space so it can prefix choice
    /// text. Unlisted keys leave the name empty, giving '[] '.
    /// </summary>
    public static string DialogueChoiceWithSkillCheck(DialogueChoiceConditionKey hasSkillCondition)
    {
        string skillDescription;
        switch (hasSkillCondition)
        {
            case DialogueChoiceConditionKey.HAS_CHARISMA:
                skillDescription = LocalizationService.Instance.GetTextByKey("charCustCharismaName");
                break;
            case DialogueChoiceConditionKey.HAS_COMPETENCE:
                skillDescription = LocalizationService.Instance.GetTextByKey("charCustCompetenceName");
                break;
            case DialogueChoiceConditionKey.HAS_INSIGHT:
                skillDescription = LocalizationService.Instance.GetTextByKey("charCustInsightName");
                break;
            case DialogueChoiceConditionKey.HAS_LUCK:
                skillDescription = LocalizationService.Instance.GetTextByKey("charCustLuckName");
                break;
            default:
                skillDescription = string.Empty;
                break;
        }

        return "[" + skillDescription.ToUpper() + "] ";
    }

    /// <summary>
    /// A direct pass-through for callers that already hold a localization key.
    /// </summary>
    public static string GetLocalizedTextByKey(string key)
    {
        return LocalizationService.Instance.GetTextByKey(key);
    }

    public static string GPGWindowNotLoggedIn()
    {
        return LocalizationService.Instance.GetTextByKey("GPGWindowNotLoggedIn");
    }

    /// <summary>
    /// true shows the logout label and false the login label.
    /// </summary>
    public static string GPGLogin(bool authenticated)
    {
        return LocalizationService.Instance.GetTextByKey((authenticated) ? "GPGWindowLogout" : "GPGWindowLogin");
    }

    public static string GPGCloudSelectTitle()
    {
        return LocalizationService.Instance.GetTextByKey("GPGCloudSelectTitle");
    }

    public static string GPGCloudDownloadOverrideSaveTitle()
    {
        return LocalizationService.Instance.GetTextByKey("GPGCloudDownloadOverrideLocalSaveTitle");
    }

    public static string GPGCloudDownloadOverrideSaveDescription()
    {
        return LocalizationService.Instance.GetTextByKey("GPGCloudDownloadOverrideLocalSaveDescription");
    }

    public static string GPGCloudDownloadCompletedDescription()
    {
        return LocalizationService.Instance.GetTextByKey("GPGCloudDownloadCompletedDescription");
    }

    public static string GPGCloudUploadCompletedDescription()
    {
        return LocalizationService.Instance.GetTextByKey("GPGCloudUploadCompletedDescription");
    }

    /// <summary>
    /// Appends the current local date from Utils.GetLocalizedStringForDate, so each call stamps the
    /// moment it runs.
    /// </summary>
    public static string GPGCloudFileDescription()
    {
        return LocalizationService.Instance.GetTextByKey("GPGCloudFileDescription") + " " + Utils.GetLocalizedStringForDate(DateTime.Now);
    }

    /// <summary>
    /// The key is 'localization' plus the service's current Localization value.
    /// </summary>
    public static string CurrentLanguage()
    {
        return LocalizationService.Instance.GetTextByKey("localization" + LocalizationService.Instance.Localization);
    }

    /// <summary>
    /// Credit lines are fixed key lookups, one per section of the credits.
    /// </summary>
    public static string CreditsProjectBy()
    {
        return LocalizationService.Instance.GetTextByKey("creditsProjectBy");
    }

    public static string CreditsSelvitra()
    {
        return LocalizationService.Instance.GetTextByKey("creditsSelvitra");
    }

    public static string CreditsWelnovio()
    {
        return LocalizationService.Instance.GetTextByKey("creditsWelnovio");
    }

    public static string CreditsGraphicsBy()
    {
        return LocalizationService.Instance.GetTextByKey("creditsGraphicsBy");
    }

    public static string CreditsMusicBy()
    {
        return LocalizationService.Instance.GetTextByKey("creditsMusicBy");
    }

    public static string CreditsLicense()
    {
        return LocalizationService.Instance.GetTextByKey("creditsLicense");
    }

    public static string CreditsSoundBy()
    {
        return LocalizationService.Instance.GetTextByKey("creditsSoundBy");
    }

    public static string CreditsSpanishLoc()
    {
        return LocalizationService.Instance.GetTextByKey("creditsSpanishLoc");
    }

    public static string CreditsGermanLoc()
    {
        return LocalizationService.Instance.GetTextByKey("creditsGermanLoc");
    }

    public static string CreditsFrenchLoc()
    {
        return LocalizationService.Instance.GetTextByKey("creditsFrenchLoc");
    }

    public static string CreditsPortugueseLoc()
    {
        return LocalizationService.Instance.GetTextByKey("creditsPortugueseLoc");
    }

    public static string CreditsAlphaTesters()
    {
        return LocalizationService.Instance.GetTextByKey("creditsAlphaTesters");
    }

    public static string CreditsSpecialThanks()
    {
        return LocalizationService.Instance.GetTextByKey("creditsSpecialThanks");
    }

    public static string CreditsJohnOliver()
    {
        return LocalizationService.Instance.GetTextByKey("creditsJohnOliver");
    }

    public static string CreditsDisclaimer()
    {
        return LocalizationService.Instance.GetTextByKey("creditsDisclaimer");
    }

    public static string CreditsBiggestThanks()
    {
        return LocalizationService.Instance.GetTextByKey("creditsBiggestThanks");
    }

    public static string CreditsDrabelorMotto()
    {
        return LocalizationService.Instance.GetTextByKey("creditsDrabelorMotto");
    }

    public static string CreditsEnough()
    {
        return LocalizationService.Instance.GetTextByKey("creditsEnough");
    }

    public static string ShareThisGame()
    {
        return LocalizationService.Instance.GetTextByKey("shareTitle");
    }

    /// <summary>
    /// GAME appends a space and GlobalConstants.StoreURL. Any other value logs an error and returns
    /// null.
    /// </summary>
    public static string ShareText(ShareManager.ShareType shareType)
    {
        switch (shareType)
        {
            case ShareManager.ShareType.GAME:
                return LocalizationService.Instance.GetTextByKey("shareTextGame") + " " + GlobalConstants.StoreURL;
            case ShareManager.ShareType.ITEM:
                return LocalizationService.Instance.GetTextByKey("shareTextItem");
        }
        Debug.LogError("ShareText - ShareType: "+ shareType + "non gestito");
        return null;
    }

    /// <summary>
    /// Mobile platforms or targets get an extra sentence after a space.
    /// </summary>
    public static string GetQuitGameDescription()
    {
        return LocalizationService.Instance.GetTextByKey("quitWindowDescription") + (Utils.IsMobilePlatformOrTarget()? " " + LocalizationService.Instance.GetTextByKey("quitWindowDescriptionCloudSave"):string.Empty);
    }    

    public static string GetBackupLoadedDescription()
    {
        return LocalizationService.Instance.GetTextByKey("backupLoadedDescription");
    }
    public static string GetSavegameIssueDescription()
    {
        return LocalizationService.Instance.GetTextByKey("savegameIssueDescription");
    }

    /// <summary>
    /// Capitalizes only the first character, using the current culture's ToUpper, and leaves the
    /// rest unchanged; for example, 'analyst' becomes 'Analyst'. Null and empty strings are
    /// returned as given.
    /// </summary>
    public static string ToUpperCaseFirstLetter(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        if (text.Length == 1)
        {
            return text.ToUpper();
        }

        return text.Substring(0, 1).ToUpper() + text.Substring(1);
    }
    #region COLORED_TEXTS
    /// <summary>
    /// Shared rich-text colors as RGBA bytes with full opacity. They are static fields rather than
    /// constants, so any assignment changes every string built afterwards.
    /// </summary>
    public static Color32 GREEN_TEXT_COLOR = new Color32(36, 143, 41, 255);
    public static Color32 RED_TEXT_COLOR = new Color32(198, 59, 39, 255);
    public static Color32 BLACK_TEXT_COLOR = new Color32(0, 0, 0, 255);
    public static Color32 TUTORIAL_BLUE_COLOR = new Color32(60, 100, 255, 255);
    public static Color32 EMP_TEXT_COLOR = new Color32(166, 120, 178, 255);
    public static Color32 SHOP_TEXT_COLOR = new Color32(32, 167, 223, 255);
    public static Color32 INVENTORY_TEXT_COLOR = new Color32(253, 204, 55, 255);
    public static Color32 RECURRENT_TEXT_COLOR = new Color32(255, 142, 0, 255);

    /// <summary>
    /// Color32 arguments convert implicitly to Color, so the named fields reach this overload.
    /// Utils.ColorToHex turns the color into the text placed in the tag.
    /// </summary>
    public static string ColoredText(Color color, string text)
    {
        return ColoredText(Utils.ColorToHex(color), text);
    }

    /// <summary>
    /// Wraps text in a Unity rich-text color tag; text that already contains tags nests inside it.
    /// </summary>
    private static string ColoredText(string hexColor, string text)
    {
        return "<color=" + hexColor + ">" + text + "</color>";
    }

    /// <summary>
    /// The difference is next minus previous, red when negative and green otherwise, so zero shows
    /// '+0'. isPrice inserts ' $ ' between the sign and the amount, and parenthesis adds brackets
    /// outside the color tag. For example, (150, 200) gives '(' plus a red '- $ 50' plus ')'.
    /// </summary>
    public static string ColoredDifference(int nextValue, int previousValue, bool isPrice = true, bool parenthesis = true)
    {
        int difference = nextValue - previousValue;
        Color32 color = (difference < 0) ? RED_TEXT_COLOR : GREEN_TEXT_COLOR;
        string differenceString = ((difference < 0) ? "-" : "+") + (isPrice ? " $ " : string.Empty) + Utils.GetLocalizedStringForNumber(Mathf.Abs(difference));
        return ((parenthesis) ? "(" : string.Empty) + ColoredText(color, differenceString) + ((parenthesis) ? ")" : string.Empty);
    }
    #endregion

    /// <summary>
    /// A single-pair overload that forwards to the params version.
    /// </summary>
    public static string ReplacePlaceholders(string stringWithPlaceholders, string substitutionKey, string substitutionValue)
    {
        return ReplacePlaceholders(stringWithPlaceholders, new KeyValuePair<string, string>(substitutionKey, substitutionValue));
    }

    /// <summary>
    /// Replaces every occurrence of {key} with its value, pair by pair in the given order. Null
    /// values become empty, pairs whose key is absent are ignored, and placeholders with no pair
    /// stay as literal text. Later pairs scan the text already substituted, so a value containing a
    /// later key's placeholder is filled too. A null template yields an empty string.
    /// </summary>
    public static string ReplacePlaceholders(string stringWithPlaceholders, params KeyValuePair<string, string>[] substitutions)
    {
        var sb = new StringBuilder(stringWithPlaceholders);
        foreach (var substitution in substitutions)
        {
            sb.Replace("{" + substitution.Key + "}", substitution.Value != null ? substitution.Value : string.Empty);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Wraps text in a Unity rich-text size tag with the given size.
    /// </summary>
    public static string SizedText(int size, string text)
    {
        return "<size=" + size + ">" + text + "</size>";
    }
}
