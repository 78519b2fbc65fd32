/*
 * Shows a shop offered for rent and lets the player take it. Initialize reads the offered shop
 * from the ad object it is given, fills in title, description and picture, and sets up the confirm
 * button from premium status, cash, staff count and inventory size. OkButton asks the ads manager
 * to show an interstitial ad; RentShop then applies the new shop, marks the ad as taken, closes
 * this window and opens a congratulations window. AdNotShown opens a connection problem window
 * instead. RentShop needs the shopAdObject and baseShop that Initialize stores.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopRentWindowCanvas : MonoBehaviour
{
    private BaseShop baseShop;

    [SerializeField]
    private GameObject videoIcon;

    [SerializeField]
    private GameObject connectionProblemWindowPrefab;

    [SerializeField]
    private GameObject goPremiumNoAdsButton;

    private GameObject shopAdObject;

    /// <summary>
    /// Set by the first press of either OK or Cancel and never cleared, so a window accepts only
    /// one of those actions, once.
    /// </summary>
    private bool buttonPressed;

    public void Initialize(GameObject shopAdParam)
    {
        // Both ad hints start hidden; they are shown only on the branch where renting is actually
        // possible.
        videoIcon.SetActive(false);
        goPremiumNoAdsButton.SetActive(false);
        shopAdObject = shopAdParam;

        Text titleText = transform.Find("GenericWindow/Title").GetComponent<Text>();
        Text description = transform.Find("GenericWindow/Description").GetComponent<Text>();
        Image shopImage = transform.Find("GenericWindow/Image").GetComponent<Image>();

        ShopForRentAdAsset shopForRentAsset = shopAdObject.GetComponent<ShopForRentAdAsset>();

        baseShop = shopForRentAsset.NewShop;

        // The description compares the offered shop with the one currently in use.
        titleText.text = TextManager.GenerateShopAdTitle(baseShop);

        BaseShop currentShop = GameManager.Instance.Game.Shop.BaseShop;
        description.text = TextManager.GenerateShopAdDescription(baseShop, currentShop);

        shopImage.sprite = AssetBundleManager.Instance.GetShopSprite(baseShop.SpriteName);

        Transform okButton = transform.Find("GenericWindow/OkButton");

        // Premium-only shops lose the OK button and keep the BuyFull button and PremiumOnlyText;
        // for every other shop those two are hidden instead.
        if (shopForRentAsset.NewShop.PremiumOnly)
        {
            okButton.gameObject.SetActive(false);
        }
        else
        {
            transform.Find("GenericWindow/BuyFullButton").gameObject.SetActive(false);
            transform.Find("GenericWindow/PremiumOnlyText").gameObject.SetActive(false);

            // Checks run in order and only the first failure is shown: with cash 500 and price 800
            // the label reads not enough money even if staff or inventory would also fail. Equal
            // values pass, so 3 employees fit a shop with 3 working locations.
            if (GameManager.Instance.Game.Cash < baseShop.Price)
            {
                okButton.GetComponent<Button>().interactable = false;
                okButton.transform.GetComponentInChildren<Text>().text = TextManager.NotEnoughMoney();
            }
            else if (ShopManager.Instance.TotalEmployeeCount() > baseShop.WorkingLocations)
            {
                okButton.GetComponent<Button>().interactable = false;
                okButton.transform.GetComponentInChildren<Text>().text = TextManager.NotEnoughWorkingLocations();
            }
            else if (GameManager.Instance.Game.Shop.InventoryList.Count > baseShop.InventorySize)
            {
                okButton.GetComponent<Button>().interactable = false;
                okButton.transform.GetComponentInChildren<Text>().text = TextManager.NotEnoughInventorySpace();
            }
            else
            {
                okButton.transform.GetComponentInChildren<Text>().text = TextManager.ShopRentButton();
                // The video icon and the no-ads button appear only when interstitials are shown to
                // this player and the OK button is usable.
                if (AdsManager.InterstitialAdsAreShown())
                {
                    videoIcon.SetActive(true);
                    goPremiumNoAdsButton.SetActive(true);
                }
            }
        }
    }

    public void OkButton()
    {
        if (!buttonPressed)
        {
            buttonPressed = true;
            // This only starts the ad; the shop changes only when RentShop runs.
            AdsManager.Instance.ShowInterstitialAdToRentShop();
        }
    }

    public void RentShop()
    {
        // Update currently used shop
        bool thereHaveBeenNotes = ShopManager.Instance.UpdateShop(baseShop);

        // The shop asset is found by object name in the scene.
        GameObject.Find("ShopAsset").GetComponent<ShopAsset>().SetSprite();

        // Destroy Shop Info Window
        Destroy(gameObject);

        // Set the Shop as owned
        ShopForRentAdAsset shopForRentAsset = shopAdObject.GetComponent<ShopForRentAdAsset>();
        // These lines still run after Destroy above, because Unity delays destroying an object
        // until the end of the frame.
        shopForRentAsset.XText.SetActive(true);
        shopForRentAsset.AdButtonObject.SetActive(false);

        GameObject shopAdWindow = Instantiate(AssetBundleManager.Instance.GetGenericWindow());
        GenericWindow genericWindowC = shopAdWindow.GetComponent<GenericWindow>();
        // thereHaveBeenNotes, returned by UpdateShop, is passed on as the window's last flag.
        genericWindowC.PrintOnWindow(TextManager.CongratsTitle(), TextManager.NewShop(), false, thereHaveBeenNotes);
    }

    public void CancelButton()
    {
        if (!buttonPressed)
        {
            buttonPressed = true;
            Destroy(gameObject);
        }
    }

    public void AdNotShown()
    {
        GameObject connectionProblemWindow = Instantiate(connectionProblemWindowPrefab);
        // The phase value tells the connection window which step, renting a shop after an ad,
        // could not be finished.
        connectionProblemWindow.GetComponent<ConnectionProblemWindowCanvas>().Initialize(ConnectionGamePhase.RENT_SHOP_AD);
    }
}
