/*
 * Draws one item on the counter: its sprite on a body image and a shadow image, with a wear
 * overlay chosen by the item's quality. Awake caches the three child images and publishes the
 * inspector's wear sprites to a static table. The static SetConditionSprite uses that table so
 * other images can show the same wear. Initialize shows the customer's item and Reset hides it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAsset : MonoBehaviour
{
    // Wear drawn over an item in each condition (VERY_GOOD shows none)
    [SerializeField] private Sprite terribleConditions;
    [SerializeField] private Sprite badConditions;
    [SerializeField] private Sprite goodConditions;

    /// <summary>
    /// Static, so every ItemAsset and every SetConditionSprite caller shares it. Each Awake
    /// replaces it, and until one has run all four entries are null, so any quality shows no wear.
    /// </summary>
    private static Sprite[] conditionSprites = new Sprite[4];

    private Image body;
    private Image shadow;
    private Image conditions;

    private void Awake()
    {
        // Indexed by (int)quality: 0 terrible, 1 bad, 2 good; index 3 is null. An ordinal above 3
        // throws IndexOutOfRangeException in SetConditionSprite.
        conditionSprites = new Sprite[] { terribleConditions, badConditions, goodConditions, null };

        // Needs the children Body, ShadowMask/Shadow and Body/ConditionsLayer. If one is missing,
        // Find returns null and the GetComponent call on it fails.
        body = transform.Find("Body").GetComponent<Image>();
        shadow = transform.Find("ShadowMask/Shadow").GetComponent<Image>();
        conditions = transform.Find("Body/ConditionsLayer").GetComponent<Image>();
    }

    public static void SetConditionSprite(Quality quality, Image conditionsImage)
    {
        Sprite sprite = conditionSprites[(int)quality];
        conditionsImage.sprite = sprite;
        // With no sprite, alpha 0 hides the image; a UI Image without a sprite would otherwise
        // draw a plain white rectangle.
        conditionsImage.color = new Color(1f, 1f, 1f, sprite == null ? 0f : 1f);
    }

    // Puts the customer's item on the counter
    public void Initialize(NPC npc)
    {
        Sprite itemSprite = AssetBundleManager.Instance.GetItemSprite(npc.Item.BaseItem.SpriteName);
        body.sprite = itemSprite;
        // The shadow reuses the item sprite so its outline matches the body.
        shadow.sprite = itemSprite;
        SetConditionSprite(npc.Item.Quality, conditions);
        body.gameObject.SetActive(true);
        shadow.gameObject.SetActive(true);
    }

    // Clears the counter when the customer leaves
    public void Reset()
    {
        body.sprite = null;
        shadow.sprite = null;
        body.gameObject.SetActive(false);
        shadow.gameObject.SetActive(false);
    }
}
