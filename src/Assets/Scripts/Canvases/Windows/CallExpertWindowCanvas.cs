using UnityEngine;
using UnityEngine.UI;

public class CallExpertWindowCanvas : MonoBehaviour
{
    private int estimatedPrice;
    private bool fakeRecognized;

    // The window's GenericWindow prints the expert's opinion; here the player trusts it (right) or not (wrong, closes)
    public void Initialize(int estimatedPrice, bool fakeRecognized)
    {
        this.estimatedPrice = estimatedPrice;
        this.fakeRecognized = fakeRecognized;
        transform.Find("GenericWindow/RightButton").GetComponentInChildren<Text>().text = TextManager.ExpertRightButton();
        transform.Find("GenericWindow/WrongButton").GetComponentInChildren<Text>().text = TextManager.ExpertWrongButton();
    }

    public void RightButton()
    {
        Destroy(gameObject);
        ScanWindowCanvas scanWindow = FindObjectOfType<ScanWindowCanvas>();
        scanWindow.UpdateDataAfterQuickEstimate(estimatedPrice, fakeRecognized);
        TradeManager.Instance.EstimatedPrice = estimatedPrice;
        scanWindow.UpdateScanDetailsForItem();
    }

    public void WrongButton()
    {
        Destroy(gameObject);
    }
}
