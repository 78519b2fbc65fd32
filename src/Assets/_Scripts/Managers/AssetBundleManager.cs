/*
 * A persistent instance that returns Inspector-set window prefabs and sprites looked up by path.
 * The sprite getters only add a folder prefix and hand off to GetSprite. An NPC spritesheet is
 * NPC_SPRITESHEET_SIZE such lookups, with suffixes _0 to _3. Each sprite created is a copy of
 * blankSprite named after its path.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the prefabs and sprites of the game's asset bundles: each sprite is made once per name and kept.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    /// <summary>
    /// Sprites in an NPC spritesheet (the variants of one slot and model).
    /// </summary>
    private const int NPC_SPRITESHEET_SIZE = 4;

    private static AssetBundleManager instance;

    [SerializeField]
    private GameObject genericWindow;
    [SerializeField]
    private GameObject genericBigWindow;
    [SerializeField]
    private GameObject rateUsWindow;
    [SerializeField]
    private GameObject tutorialWindow;

    /// <summary>
    /// The sprite every bundle sprite is made from.
    /// </summary>
    [SerializeField]
    private Sprite blankSprite;

    private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public static AssetBundleManager Instance { get { return instance; } }

    private void Awake()
    {
        // A second copy, such as the one a reloaded scene brings, destroys itself, so the first
        // instance and its sprite cache survive.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        instance = this;
    }

    public GameObject GetGenericWindow()
    {
        return this.genericWindow;
    }

    public GameObject GetGenericBigWindow()
    {
        return this.genericBigWindow;
    }

    public GameObject GetRateUsWindow()
    {
        return this.rateUsWindow;
    }

    public GameObject GetTutorialWindow()
    {
        return this.tutorialWindow;
    }

    public Sprite GetHolidayContent(HolidayType holidayType, int index)
    {
        return this.GetSprite("holiday/" + holidayType + "_" + index);
    }

    public Sprite GetItemSprite(string spriteName)
    {
        return this.GetSprite("items/" + spriteName);
    }

    public Sprite GetShopSprite(string spriteName)
    {
        return this.GetSprite("shops/" + spriteName);
    }

    public Sprite[] GetNPCSpritesheet(string path)
    {
        Sprite[] spritesheet = new Sprite[NPC_SPRITESHEET_SIZE];
        for (int i = 0; i < spritesheet.Length; i++)
        {
            // For the path "a/b", this requests npc/a/b_0 through npc/a/b_3.
            spritesheet[i] = this.GetSprite("npc/" + path + "_" + i);
        }
        return spritesheet;
    }

    private Sprite GetSprite(string path)
    {
        Sprite sprite;
        if (!this.sprites.TryGetValue(path, out sprite))
        {
            // The copy takes blankSprite's pixels, and only its name carries the path. Entries are
            // never removed, so the cache grows with each distinct path.
            sprite = Instantiate(this.blankSprite);
            sprite.name = path;
            this.sprites.Add(path, sprite);
        }
        return sprite;
    }
}
