/*
 * A debug MonoBehaviour that previews base item sprites under a chosen condition overlay.
 * ItemButton steps through the base items and shows the selected item's sprite and localized name,
 * while ConditionsButton cycles the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestShopTable : MonoBehaviour
{
    private int maxItems;
    private int itemId;
    private int conditionsId;
    private Image body;
    private Image shadow;
    private Image conditions;

    // Use this for initialization
    private void Start()
    {
        maxItems = DatabaseManager.Instance.GetDataService().FindAllBaseItem().Count;
        body = transform.Find("ItemAsset/Body").GetComponent<Image>();
        shadow = transform.Find("ItemAsset/ShadowMask/Shadow").GetComponent<Image>();
        conditions = transform.Find("ItemAsset/Body/ConditionsLayer").GetComponent<Image>();
        ItemAsset.SetConditionSprite((Quality)conditionsId, conditions);
    }

    public void ItemButton(bool moveForward)
    {
        // itemId starts at 0 and wraps in both directions: the first forward step shows item 1,
        // and stepping back from 1 shows the last item. The list is indexed at itemId - 1.
        itemId = moveForward ? itemId + 1 : itemId - 1;

        if (itemId > maxItems)
            itemId = 1;

        if (itemId <= 0)
            itemId = maxItems;

        var item = DatabaseManager.Instance.GetDataService().FindAllBaseItem()[itemId - 1];

        var itemSprite = AssetBundleManager.Instance.GetItemSprite(item.SpriteName);
        body.sprite = itemSprite;
        shadow.sprite = itemSprite;

        GameObject.Find("ItemName/Text").GetComponent<Text>().text = TextManager.LocalizedItemName(item.Id);
    }

    public void ConditionsButton()
    {
        // Cycles through 0, 1, 2, 3 and back to 0, with each value cast to Quality.
        conditionsId = conditionsId >= 3 ? 0 : ++conditionsId;

        ItemAsset.SetConditionSprite((Quality)conditionsId, conditions);
    }
}
