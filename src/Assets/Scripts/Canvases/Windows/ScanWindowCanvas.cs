/*
 * Fills the scanner window for the current shop visit in one of two modes chosen by Initialize. In
 * NPC mode it copies the customer's sprites and shows the traits already learned. In item mode it
 * shows the carried item, its rarity rays, the price text, the fake and expert stamps, and the
 * call-expert and share buttons. CallExpertButton spends one free quick estimate and opens a
 * result window. UpdateDataAfterQuickEstimate writes the results back into the NPC's info, and
 * UpdateScanDetailsForItem rereads them by running Initialize again. OkButton closes the window
 * and, in some item cases, moves NPCBaloon on to the next dialog step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ScanWindowCanvas : MonoBehaviour
{
    [SerializeField] private GameObject expertWindowPrefab;

    private NPCAsset scannedElement;
    /// <summary>
    /// Captured from NPCBaloon when Initialize runs. OkButton uses it to tell whether the window
    /// was closing the presentation speech.
    /// </summary>
    private bool isFirstSee;
    /// <summary>
    /// Copied from Info.PcItemFakeRecognized in item mode only. CallExpertButton's own local result
    /// does not change it; it changes only when Initialize runs again.
    /// </summary>
    private bool fakeRecognized;
    private bool isItem;

    public void Initialize(NPCAsset itemToScan, bool isItem)
    {
        scannedElement = itemToScan;
        isFirstSee = NPCBaloon.Instance.IsPresentationSpeech;

        this.isItem = isItem;
        if (isItem)
        {
            fakeRecognized = itemToScan.Info.PcItemFakeRecognized;

            // During the presentation speech the balloon's buttons are reset before the item is
            // shown. OkButton's first-see branch later turns the scan controls back on.
            if (isFirstSee)
                NPCBaloon.Instance.ResetAllButtons();

            RenderItem(itemToScan);
            ScannedItemDescription(itemToScan);
        }
        else
        {
            RenderNPC(itemToScan);
            ScannedNPCDescription(itemToScan);
        }
    }

    private void RenderNPC(NPCAsset npc)
    {
        transform.Find("HelpButtons").gameObject.SetActive(true);

        // The prefab holds both a male and a female body. The non-matching one is hidden, and
        // genderPath is then extended to the matching subtree used by every lookup below.
        string genderPath = "Scanner/ElementScannedPosition/NPC/";
        transform.Find(genderPath + (npc.Info.Npc.Generality.Sex == Sex.F ? "Male/" : "Female/")).gameObject.SetActive(false);
        genderPath += npc.Info.Npc.Generality.Sex == Sex.F ? "Female/" : "Male/";

        Image scannedBody = transform.Find(genderPath + "ScannedBody").GetComponent<Image>();
        Image scannedEyebrows = transform.Find(genderPath + "ScannedEyebrows").GetComponent<Image>();
        Image scannedEyes = transform.Find(genderPath + "ScannedEyes").GetComponent<Image>();
        Image scannedNose = transform.Find(genderPath + "ScannedNose").GetComponent<Image>();
        Image scannedMouth = transform.Find(genderPath + "ScannedMouth").GetComponent<Image>();
        Image scannedCheeks = transform.Find(genderPath + "ScannedCheeks").GetComponent<Image>();
        Image scannedDress = transform.Find(genderPath + "ScannedDress").GetComponent<Image>();
        Image scannedNeck = transform.Find(genderPath + "ScannedNeck").GetComponent<Image>();
        Image scannedArms = transform.Find(genderPath + "ScannedArms").GetComponent<Image>();
        Image scannedHair = transform.Find(genderPath + "ScannedHair").GetComponent<Image>();
        Image scannedHands = transform.Find(genderPath + "ScannedHands").GetComponent<Image>();
        Image scannedShoes = transform.Find(genderPath + "ScannedShoes").GetComponent<Image>();
        Image scannedEars = transform.Find(genderPath + "ScannedEars").GetComponent<Image>();
        Image scannedHat = transform.Find(genderPath + "ScannedHat").GetComponent<Image>();

        // Non-recurrent NPCs carry their own body scale, applied to the whole gender subtree.
        // Recurrent ones keep the prefab's scale.
        if (npc.Info.Npc.Type != global::NPCType.RECURRENT)
        {
            transform.Find(genderPath).transform.localScale = new Vector3(npc.Info.ScaleX, npc.Info.ScaleY, 1);
        }

        // Every layer's sprite is copied from the NPC's own SpriteRenderer under the same gender
        // folder, so the scanned image matches the customer on screen.
        string path = npc.Info.Npc.Generality.Sex == Sex.F ? "Appearance/Female/" : "Appearance/Male/";
        scannedBody.sprite = npc.gameObject.transform.Find(path + "Body").GetComponent<SpriteRenderer>().sprite;
        scannedEyebrows.sprite = npc.gameObject.transform.Find(path + "Eyebrows").GetComponent<SpriteRenderer>().sprite;
        scannedEyes.sprite = npc.gameObject.transform.Find(path + "Eyes").GetComponent<SpriteRenderer>().sprite;
        scannedNose.sprite = npc.gameObject.transform.Find(path + "Nose").GetComponent<SpriteRenderer>().sprite;
        scannedMouth.sprite = npc.gameObject.transform.Find(path + "Mouth").GetComponent<SpriteRenderer>().sprite;
        scannedCheeks.sprite = npc.gameObject.transform.Find(path + "Cheeks").GetComponent<SpriteRenderer>().sprite;
        scannedDress.sprite = npc.gameObject.transform.Find(path + "Dress").GetComponent<SpriteRenderer>().sprite;
        scannedNeck.sprite = npc.gameObject.transform.Find(path + "Neck").GetComponent<SpriteRenderer>().sprite;
        scannedArms.sprite = npc.gameObject.transform.Find(path + "Arms").GetComponent<SpriteRenderer>().sprite;
        scannedHair.sprite = npc.gameObject.transform.Find(path + "Hair").GetComponent<SpriteRenderer>().sprite;
        scannedHands.sprite = npc.gameObject.transform.Find(path + "Hands").GetComponent<SpriteRenderer>().sprite;
        scannedShoes.sprite = npc.gameObject.transform.Find(path + "Shoes").GetComponent<SpriteRenderer>().sprite;
        scannedEars.sprite = npc.gameObject.transform.Find(path + "Ears").GetComponent<SpriteRenderer>().sprite;
        scannedHat.sprite = npc.gameObject.transform.Find(path + "Hat").GetComponent<SpriteRenderer>().sprite;

        // Only non-recurrent NPCs get the skin colour tint on the skin layers (body, nose, hands,
        // ears).
        if (npc.Info.Npc.Type != NPCType.RECURRENT)
        {
            scannedBody.color = npc.Info.SkinColor;
            scannedNose.color = npc.Info.SkinColor;
            scannedHands.color = npc.Info.SkinColor;
            scannedEars.color = npc.Info.SkinColor;
        }

        // Resizing must come after the sprites are assigned, so each Image takes the pixel size of
        // its new sprite; the gender scale set above is then applied on top.
        scannedBody.SetNativeSize();
        scannedEyebrows.SetNativeSize();
        scannedEyes.SetNativeSize();
        scannedNose.SetNativeSize();
        scannedMouth.SetNativeSize();
        scannedCheeks.SetNativeSize();
        scannedDress.SetNativeSize();
        scannedNeck.SetNativeSize();
        scannedArms.SetNativeSize();
        scannedHair.SetNativeSize();
        scannedHands.SetNativeSize();
        scannedShoes.SetNativeSize();
        scannedEars.SetNativeSize();
        scannedHat.SetNativeSize();

    }

    private void RenderItem(NPCAsset npcWithItem)
    {
        transform.Find("HelpButtons").gameObject.SetActive(false);
        Image scannedItem = transform.Find("Scanner/ElementScannedPosition/Item/ScannedItemBody").GetComponent<Image>();
        scannedItem.sprite = AssetBundleManager.Instance.GetItemSprite(npcWithItem.Info.Npc.Item.BaseItem.SpriteName);
        // Resets the tint to opaque white so the item sprite shows with its own colours.
        scannedItem.color = new Color(1f, 1f, 1f, 1f);

        ItemAsset.SetConditionSprite(npcWithItem.Info.Npc.Item.Quality,
            transform.Find("Scanner/ElementScannedPosition/Item/ScannedItemBody/ScannedItemConditionsLayer").GetComponent<Image>());

        // Common items leave the rays untouched. Other rarities colour the rays by rarity, and
        // RarityMethods decides whether their animation runs.
        if (npcWithItem.Info.Npc.Item.FinalRarity != Rarity.COMMON) //If rare object scanned, show Rays in background
        {
            var raysObject = transform.Find("Scanner/ElementScannedPosition/Item/ScaledRays/Rays").gameObject;
            raysObject.GetComponent<Image>().color = RarityMethods.getColor(npcWithItem.Info.Npc.Item.FinalRarity);
            raysObject.GetComponent<Animator>().enabled = RarityMethods.GetRaysAnimationToBeActivated(npcWithItem.Info.Npc.Item.FinalRarity);
        }
    }

    private void ScannedNPCDescription(NPCAsset npcAsset)
    {
        GameObject panelItemDescription = transform.Find("ScanDetails/ItemDescription").gameObject;
        // Turns off the item-only parts (description, both stamps, call-expert button), which
        // share the window with NPC mode.
        panelItemDescription.SetActive(false);
        transform.Find("ScanDetails/TimbroFake").gameObject.SetActive(false);
        transform.Find("ScanDetails/TimbroExpert").gameObject.SetActive(false);
        transform.Find("CallExpertButton").gameObject.SetActive(false);

        NPC npc = npcAsset.Info.Npc;

        Text scannedNPCName = transform.Find("ScannedNPCName").GetComponent<Text>();
        scannedNPCName.text = npc.Generality.getFullName();

        var skillsList = npcAsset.Info.NpcSkillList;
        // Greed and competence are shown as slider values, and impatience and collector as on/off
        // toggles, which is what the isBool flag selects.
        SetNPCSkillValue(npc, NPCSkill.GREED, skillsList, false);
        SetNPCSkillValue(npc, NPCSkill.COMPETENCE, skillsList, false);
        SetNPCSkillValue(npc, NPCSkill.IMPATIENCE, skillsList, true);
        SetNPCSkillValue(npc, NPCSkill.COLLECTOR, skillsList, true);

        GameObject panelNPCTraitsMissing = transform.Find("ScanDetails/NPCDescription/TraitsMissing").gameObject;
        // Check whether all traits are known
        if (skillsList.Count == 4)
        {
            panelNPCTraitsMissing.SetActive(false);
        }
        else
        {
            panelNPCTraitsMissing.GetComponent<Text>().text = TextManager.WishMoreInsight();
        }

        ManageShareButton(false);
    }

    /// <summary>
    /// For a skill in the list, the "Unknown" placeholder is hidden and the value widget is filled.
    /// Otherwise the value widget is hidden and the placeholder stays. Only the four traits have
    /// fields; any other skill yields null.
    /// </summary>
    private void SetNPCSkillValue(NPC npc, NPCSkill skill, List<NPCSkill> skillList, bool isBool)
    {
        GameObject npcSkillValueField = GetNpcSkillValueField(skill, true);
        if (skillList.Contains(skill))
        {
            GetNpcSkillValueField(skill, false).SetActive(false);
            if (isBool)
            {
                npcSkillValueField.transform.GetComponentInChildren<Toggle>().isOn = npc.GetNPCSkillBool(skill);
            }
            else
            {
                npcSkillValueField.GetComponent<Slider>().value = npc.GetNPCSkillInt(skill);
            }
        }
        else
        {
            npcSkillValueField.SetActive(false);
        }
    }

    private GameObject GetNpcSkillValueField(NPCSkill skill, bool isKnown)
    {
        switch (skill)
        {
            case NPCSkill.GREED:
                return isKnown ? transform.Find("ScanDetails/NPCDescription/GreedValue/TraitSlider").gameObject
                               : transform.Find("ScanDetails/NPCDescription/GreedUnknown").gameObject;
            case NPCSkill.COMPETENCE:
                return isKnown ? transform.Find("ScanDetails/NPCDescription/CompetenceValue/TraitSlider").gameObject
                               : transform.Find("ScanDetails/NPCDescription/CompetenceUnknown").gameObject;
            case NPCSkill.IMPATIENCE:
                return isKnown ? transform.Find("ScanDetails/NPCDescription/ImpatientValue").gameObject
                               : transform.Find("ScanDetails/NPCDescription/ImpatientUnknown").gameObject;
            case NPCSkill.COLLECTOR:
                return isKnown ? transform.Find("ScanDetails/NPCDescription/CollectorValue").gameObject
                               : transform.Find("ScanDetails/NPCDescription/CollectorUnknown").gameObject;
            default:
                return null;
        }
    }

    private void ScannedItemDescription(NPCAsset npcAsset)
    {
        GameObject panelNPCDescription = transform.Find("ScanDetails/NPCDescription").gameObject;
        panelNPCDescription.SetActive(false);

        Text scannedItemName = transform.Find("ScannedItemName").GetComponent<Text>();
        scannedItemName.text = TextManager.ToUpperCaseFirstLetter(TextManager.LocalizedItemName(npcAsset.Info.Npc.Item.BaseItem.Id));

        Text itemDescription = transform.Find("ScanDetails/ItemDescription").GetComponent<Text>();
        int estimationPrice = TradeManager.Instance.EstimatedPrice;
        // The cost stays 0 unless the item is already in the shop inventory with a non-zero Payed.
        // For example, Payed 120 passes 120 to the description, while an item not yet bought
        // passes 0.
        int estimationCost = 0;
        bool estimatedByExpert = false;
        InventoryItem item = ShopManager.Instance.GetInventoryItem(npcAsset.Info.Npc.InventoryId);
        if (item != null)
        {
            estimatedByExpert = item.EstimatedByExpert;
            if (item.Payed != 0)
            {
                estimationCost = item.Payed;
            }
        }

        itemDescription.text = TextManager.ScannedItemDescription(npcAsset.Info.Npc.Item, estimationPrice, estimationCost);

        transform.Find("ScanDetails/TimbroFake").gameObject.SetActive(fakeRecognized);
        transform.Find("ScanDetails/TimbroExpert").gameObject.SetActive(estimatedByExpert);

        // The first customer in the visible queue is taken as the one being scanned. SELLER means
        // the item still belongs to that customer.
        bool scannedItemOwnedByCustomer =
            NPCQueue.Instance.VisibleCustomerQueue.ElementAt(0).Info.Npc.Type == NPCType.SELLER;

        // Negotiation is the last step of a single NPC visit. On the other hand, tutorial talks might add steps
        //  to the visit, so the call expert button must be activated when they take place.
        if ((scannedItemOwnedByCustomer && ShopManager.Instance.HasEmployee(EmployeeType.EXPERT))
            && !NPCBaloon.Instance.IsNegotiationTime)
        {
            transform.Find("CallExpertButton/Text").GetComponent<Text>().text = TextManager.CallExpert();
            // Expert quick estimate can be used only on items brought by customer
            //  and if there are free quick estimates available
            if (npcAsset.Info.ExpertCalled || GameManager.Instance.Game.CallExpertAvailable <= 0)
            {
                transform.Find("CallExpertButton").GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            transform.Find("CallExpertButton").gameObject.SetActive(false);
        }

        // Sharing is offered only when ShareManager allows it and the visit is not in negotiation.
        if (ShareManager.IsShareEnabled())
        {
            ManageShareButton(!NPCBaloon.Instance.IsNegotiationTime);
        }
        else
        {
            ManageShareButton(false);
        }
    }

    public void OkButton()
    {
        // Unity destroys the object at the end of the frame, so the balloon updates below still
        // run.
        Destroy(gameObject);

        // Items scanned from recurrent NPCs close the window without touching the balloon.
        if (isItem && scannedElement.Info.Npc.Type == NPCType.RECURRENT)
            return;

        if (isFirstSee && isItem)
        {
            NPCBaloon.Instance.IsPresentationSpeech = false;
            NPCBaloon.Instance.ExitLetsSeeWindow(fakeRecognized);
            NPCBaloon.Instance.SetAllScanControls(true);
            return;
        }

        // Outside negotiation, a recognized fake resets the balloon's buttons and leaves the
        // let's-see step. In any other case the window just closes.
        if (!NPCBaloon.Instance.IsNegotiationTime && fakeRecognized && isItem)
        {
            NPCBaloon.Instance.ResetAllButtons();
            NPCBaloon.Instance.ExitLetsSeeWindow(fakeRecognized);
            return;
        }
    }

    /// <summary>
    /// Repeats the free-estimate check because the button's interactable state was set only when
    /// the window was built. The counter is decremented and ExpertCalled set before the outcome is
    /// known, so a failed call still uses up the estimate.
    /// </summary>
    public void CallExpertButton()
    {
        if (GameManager.Instance.Game.CallExpertAvailable <= 0)
        {
            return;
        }
        GameManager.Instance.Game.CallExpertAvailable--;
        scannedElement.Info.ExpertCalled = true;
        transform.Find("CallExpertButton/Text").GetComponent<Text>().text 
            = TextManager.CallExpert();
        transform.Find("CallExpertButton").GetComponent<Button>().interactable = false;

        // The estimate uses the fixed quick-estimate competence rather than the PC's skill. The
        // same constant is compared with the PC's competence to say whether the expert outranks
        // it.
        int estimatedPrice = PCManager.Instance.EstimatePriceForItem(scannedElement.Info.Npc.Item,
            EmployeeTypeMethods.EXPERT_QUICK_ESTIMATE_COMPETENCE, false);
        bool expertIsBetterThanPC = EmployeeTypeMethods.EXPERT_QUICK_ESTIMATE_COMPETENCE > PCManager.Instance.GetCurrentSkill(PCSkill.COMPETENCE);

        GameObject window;
        // A zero estimate is treated as a failed call and gets a plain failure window instead of
        // the expert window.
        if (estimatedPrice == 0) // Call failed
        {
            window = Instantiate(AssetBundleManager.Instance.GetGenericWindow());
            window.GetComponent<GenericWindow>().PrintOnWindow(TextManager.CallexpertWindowTitle(),
                    TextManager.CallExpertFailWindowDescription(TextManager.LocalizedItemName(scannedElement.Info.Npc.Item.BaseItem.Id)), false, false);
        }
        else
        {
            // This local shadows the field. Authentic items always report false. For a fake, an
            // earlier recognition is kept; otherwise ShopManager decides whether the expert spots
            // it.
            bool fakeRecognized = false;

            if (!scannedElement.Info.Npc.Item.Authentic)
            {
                if (this.fakeRecognized)
                {
                    fakeRecognized = true;
                }
                else
                {
                    fakeRecognized = ShopManager.Instance.ExpertQuickEstimateCheckFake();
                }
            }

            window = Instantiate(expertWindowPrefab);

            window.GetComponent<CallExpertWindowCanvas>().Initialize(estimatedPrice, fakeRecognized);
            window.GetComponent<GenericWindow>().PrintOnWindow(TextManager.CallexpertWindowTitle(),
                    TextManager.CallExpertWindowDescription(estimatedPrice, scannedElement.Info.PcItemEstimatedPrice, fakeRecognized, TextManager.LocalizedItemName(scannedElement.Info.Npc.Item.BaseItem.Id), expertIsBetterThanPC), false, false);
        }
    }

    /// <summary>
    /// Stores results in the NPC's info only. The window shows them after UpdateScanDetailsForItem
    /// runs Initialize again.
    /// </summary>
    public void UpdateDataAfterQuickEstimate(int newEstimate, bool isFakeRecognized)
    {
        scannedElement.Info.PcItemEstimatedPrice = newEstimate;
        scannedElement.Info.PcItemFakeRecognized = isFakeRecognized;
    }

    /// <summary>
    /// Runs the whole item-mode setup again, rereading isFirstSee and fakeRecognized from current
    /// state; during the presentation speech this also resets the balloon buttons again.
    /// </summary>
    public void UpdateScanDetailsForItem()
    {
        Initialize(scannedElement, true);
    }

    public void ShareButton()
    {
        AnalyticsService.SocialIconClicked(AnalyticsService.SocialType.SHARE_DEAL);
        GetComponent<ShareManager>().Share(ShareManager.ShareType.ITEM);
    }

    private void ManageShareButton(bool isActive)
    {
        transform.Find("ShareButton").gameObject.SetActive(isActive);
    }
}
