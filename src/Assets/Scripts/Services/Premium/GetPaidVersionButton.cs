/*
 * Button handlers that open the premium version page through Utils.OpenPremiumURL. Each passes the
 * name of one GoPremiumMedium value, such as "EMP_HIRE", as the argument.
 */
using UnityEngine;

public class GetPaidVersionButton : MonoBehaviour
{
    private string gamePhase;

    public string GamePhase {
        get {
            return gamePhase;
        }
        set {
            gamePhase = value;
        }
    }

    /// <summary>
    /// Enum.ToString yields the member name, so renaming a member changes the string sent to
    /// OpenPremiumURL.
    /// </summary>
    enum GoPremiumMedium
    {
        MAIN_MENU,
        EMP_HIRE,
        SHOP_RENT,
        SAME_EMPLOYEE,
        PC_INFO,
        END_GAME,
        CONN,
        END_DAY_NO_ADS,
        SHOP_RENT_NO_ADS,
        AUCTION_NO_ADS
    }

    public void GoPremiumSameEmployee()
    {
        Utils.OpenPremiumURL(GoPremiumMedium.SAME_EMPLOYEE.ToString());
    }

    public void GoPremiumEmpHire()
    {
        Utils.OpenPremiumURL(GoPremiumMedium.EMP_HIRE.ToString());
    }

    public void GoPremiumEndGame()
    {
        Utils.OpenPremiumURL(GoPremiumMedium.END_GAME.ToString());
    }

    public void GoPremiumPcInfo()
    {
        Utils.OpenPremiumURL(GoPremiumMedium.PC_INFO.ToString());
    }

    public void GoPremiumMainMenu()
    {
        Utils.OpenPremiumURL(GoPremiumMedium.MAIN_MENU.ToString());
    }

    public void GoPremiumShopRent()
    {
        Utils.OpenPremiumURL(GoPremiumMedium.SHOP_RENT.ToString());
    }

    public void GoPremiumConn()
    {
        // The CONN name is extended with the current GamePhase, so a phase of "X" gives "CONN_X";
        // GamePhase must be set beforehand for a phase to appear.
        Utils.OpenPremiumURL(GoPremiumMedium.CONN.ToString() + "_" + gamePhase);
    }

    public void GoPremiumEndDayNoAds()
    {
        Utils.OpenPremiumURL(GoPremiumMedium.END_DAY_NO_ADS.ToString());
    }

    public void GoPremiumShopRentNoAds()
    {
        Utils.OpenPremiumURL(GoPremiumMedium.SHOP_RENT_NO_ADS.ToString());
    }

    public void GoPremiumAuctionNoAds()
    {
        Utils.OpenPremiumURL(GoPremiumMedium.AUCTION_NO_ADS.ToString());
    }
}
