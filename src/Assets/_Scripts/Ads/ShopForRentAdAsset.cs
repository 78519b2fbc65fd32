/*
 * Backs a shop-for-rent ad button in the same way as the reward ad asset. Initialize stores a
 * BaseShop, and Start caches the audio source and the AdButton and XText children, hiding XText.
 * Pressing the button plays a sound and spawns a rent window. The window is handed this GameObject
 * rather than the component, so it must look this component up to reach NewShop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopForRentAdAsset : MonoBehaviour
{
    [SerializeField]
    private GameObject shopForRentWindowPrefab;

    private BaseShop newShop;
    private GameObject xText;
    private AudioSource sfx;
    private bool buttonPressed = false;
    private GameObject adButtonObject;

    private void Start()
    {
        sfx = GetComponent<AudioSource>();
        adButtonObject = transform.Find("AdButton").gameObject;
        xText = transform.Find("XText").gameObject;
        // XText stays hidden until other code shows it through the XText property.
        xText.SetActive(false);
    }

    public void Initialize(BaseShop shop)
    {
        // Only stores the reference, which this class never uses itself; it is read back through
        // NewShop.
        newShop = shop;
    }

    /// <summary>
    /// Pops up ad window
    /// </summary>    
    public void AdButton()
    {
        if (!buttonPressed)
        {
            buttonPressed = true;
            Utils.PlayEffectAudioSource(sfx);
            GameObject shopForRentWindow = Instantiate(shopForRentWindowPrefab);
            shopForRentWindow.GetComponent<ShopRentWindowCanvas>().Initialize(gameObject);
            buttonPressed = false;
        }
    }

    #region Getters/Setters
    public BaseShop NewShop
    {
        get
        {
            return newShop;
        }

        set
        {
            newShop = value;
        }
    }

    public GameObject XText
    {
        get
        {
            return xText;
        }

        set
        {
            xText = value;
        }
    }

    public GameObject AdButtonObject
    {
        get
        {
            return adButtonObject;
        }

        set
        {
            adButtonObject = value;
        }
    }
    #endregion
}
