/*
 * Fills in and animates the sheet that describes the current customer's item during a negotiation.
 * Awake caches the child text fields, the two stamp objects and the scene's ItemAsset. ShowItem
 * stores the customer, activates the object and initializes the ItemAsset.
 * ActivateNegotiationSheet then plays a sound, slides the sheet in and fills the text from
 * TextManager, TradeManager and the shop inventory, so ShowItem must run first to set customer.
 * The three SetPaper methods drive the sheet's Animator through its MoveIn and MoveOut bools.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDetails : MonoBehaviour
{
    private AudioSource sfx;
    [SerializeField] private AudioClip displaySound;

    NPCAssetInfo customer;

    private GameObject timbroFake;
    private GameObject timbroExpert;

    private Text what;
    private Text rarity;
    private Text conditions;
    private Text estValue;
    private Text paid;
    private Text currentPrice;

    ItemAsset itemAsset;

    private void Awake()
    {
        sfx = GetComponent<AudioSource>();

        // The child paths are fixed, and Find returns null for a missing child, so accessing
        // .gameObject would throw during Awake.
        timbroFake = transform.Find("ItemDescription/TimbroFake").gameObject;
        timbroExpert = transform.Find("ItemDescription/TimbroExpert").gameObject;

        what = transform.Find("ItemDescription/What").GetComponent<Text>();
        rarity = transform.Find("ItemDescription/Rarity").GetComponent<Text>();
        conditions = transform.Find("ItemDescription/Conditions").GetComponent<Text>();
        estValue = transform.Find("ItemDescription/EstValue").GetComponent<Text>();
        paid = transform.Find("ItemDescription/Paid").GetComponent<Text>();
        currentPrice = transform.Find("ItemDescription/CurrentPrice").GetComponent<Text>();

        itemAsset = GameObject.Find("ItemAsset").GetComponent<ItemAsset>();
    }

    public void ShowItem(NPCAssetInfo npc)
    {
        customer = npc;
        gameObject.SetActive(true);
        itemAsset.Initialize(customer.Npc);
    }

    public void ActivateNegotiationSheet()
    {
        PlayDisplaySound();
        SetPaperMoveInOn();

        what.text = TextManager.ItemDetailsWhat();
        rarity.text = TextManager.ItemDetailsRarity(customer.Npc.Item);
        conditions.text = TextManager.ItemDetailsConditions(customer.Npc.Item);
        estValue.text = TextManager.ItemDetailsEstValue(TradeManager.Instance.EstimatedPrice);

        // When the inventory has no entry for the customer's inventory id, the paid line stays
        // empty and the expert stamp stays hidden.
        InventoryItem tradeInventoryItem = ShopManager.Instance.GetInventoryItem(customer.Npc.InventoryId);
        string paidText = string.Empty;
        bool isEstimatedByExpert = false;

        if (tradeInventoryItem != null)
        {
            isEstimatedByExpert = tradeInventoryItem.EstimatedByExpert;
            // A recorded payment of zero leaves the paid line blank instead of showing an amount.
            if (tradeInventoryItem.Payed > 0)
            {
                paidText = TextManager.ItemDetailsPaid(tradeInventoryItem.Payed);
            }
        }

        paid.text = paidText;

        timbroExpert.SetActive(isEstimatedByExpert);
        // The fake stamp follows the flag that NPCBaloon.SetFakeSpeech sets on every queued
        // customer sharing the item.
        timbroFake.SetActive(customer.PcItemFakeRecognized);

        CurrentPriceInitialize();
    }

    /// <summary>
    /// Any offer of 0 or more is shown as money, while -1 (the no-offer value NPCBaloon.LetsDeal
    /// also checks) shows a placeholder. NPCBaloon.ResetNegotiation calls this again after it
    /// rebuilds the trade.
    /// </summary>
    public void CurrentPriceInitialize()
    {
        if (TradeManager.Instance.TradeService.Trade.Offer > -1)
        {
            currentPrice.text = Utils.GetLocalizedStringForMoney(TradeManager.Instance.TradeService.Trade.Offer);
        } else
        {
            currentPrice.text = "$ ???";
        }
    }

    private void PlayDisplaySound()
    {
        sfx.clip = displaySound;
        Utils.PlayEffectAudioSource(sfx);
    }

    /// <summary>
    /// MoveIn and MoveOut are always set as a pair, so at most one is true; SetPaperMoveOff clears
    /// both.
    /// </summary>
    public void SetPaperMoveInOn()
    {
        GetComponent<Animator>().SetBool("MoveIn", true);
        GetComponent<Animator>().SetBool("MoveOut", false);
    }

    public void SetPaperMoveOutOn()
    {
        GetComponent<Animator>().SetBool("MoveIn", false);
        GetComponent<Animator>().SetBool("MoveOut", true);
    }

    public void SetPaperMoveOff()
    {
        GetComponent<Animator>().SetBool("MoveIn", false);
        GetComponent<Animator>().SetBool("MoveOut", false);
    }
}
