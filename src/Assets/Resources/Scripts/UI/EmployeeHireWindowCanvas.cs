/*
 * Hire window for an employee ad object. Initialize reads the employee from the ad's
 * EmployeeAdAsset and fills the text, portrait, experience stars and costs. It disables or hides
 * OK when the employee is premium-only, unaffordable or has no free slot. OkButton sends an
 * employee whose type already fills a position to a separate not-allowed window. Otherwise
 * HireEmployee shows a congratulation window, hires through ShopManager, closes this window and
 * updates the ad object.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmployeeHireWindowCanvas : MonoBehaviour {
	private AudioSource sfx;

	[SerializeField] private AudioClip errorSound;
	[SerializeField] private GameObject multipleEmpWindowPrefab;
	[SerializeField] private Sprite expStarSprite;
    private GameObject npcAd;
    private Employee employee;
    /// <summary>
    /// Shared by hire and cancel so only the first of them acts; it is never reset because both
    /// paths destroy the window.
    /// </summary>
    private bool buttonPressed;
	
	private void Start() {
		sfx = GetComponent<AudioSource>();
	}
	
	public void Initialize(GameObject NPCAd) {
        npcAd = NPCAd;
		Text title = transform.Find("GenericWindow/Title").GetComponent<Text>();
		Text description = transform.Find("GenericWindow/Description").GetComponent<Text>();
		Image image = transform.Find("GenericWindow/Image").GetComponent<Image>();
		EmployeeAdAsset asset = NPCAd.GetComponent<EmployeeAdAsset>();
		Transform okButton = transform.Find("GenericWindow/OkButton");
        employee = asset.Employee;
		title.text = TextManager.ColoredText(TextManager.EMP_TEXT_COLOR, NPCAd.transform.Find("Title").GetComponent<Text>().text);
		description.text = TextManager.GenerateNPCAdDescription(employee);
		image.sprite = EmployeeTypeMethods.GetEmployeePortrait(employee.EmployeeType, employee.Level, false);
		
		GameObject expGo = transform.Find("GenericWindow/ExperienceValue").gameObject;
		// Stars Liv1 to LivN get the filled sprite for level N; for example, level 3 fills Liv1,
		// Liv2 and Liv3 and leaves the higher stars as authored.
		for(int i = 1; i <= employee.Level; i++) {
			expGo.transform.Find("Liv" + i.ToString()).GetComponent<Image>().sprite = expStarSprite;
		}
		
		transform.Find("GenericWindow/StartingCostValue").GetComponent<Text>().text = Utils.GetLocalizedStringForMoney(employee.Cost);
		transform.Find("GenericWindow/CostValue").GetComponent<Text>().text = Utils.GetLocalizedStringForMoney(employee.Cost);

		// Premium-only employees lose the OK button but keep the buy-full button and the premium
		// note; other employees hide those two and may only disable OK.
		if(employee.PremiumOnly) {
			okButton.gameObject.SetActive(false);			
		} else {
			transform.Find("GenericWindow/BuyFullButton").gameObject.SetActive(false);
			transform.Find("GenericWindow/PremiumOnlyText").gameObject.SetActive(false);

			// Cash is checked before slot availability, so when both fail the button shows the
			// not-enough-money text.
			if(GameManager.Instance.Game.Cash < asset.Employee.Cost) {
				transform.Find("GenericWindow/OkButton").GetComponent<Button>().interactable = false;
				transform.Find("GenericWindow/OkButton").transform.GetComponentInChildren<Text>().text = TextManager.NotEnoughMoney();			
			} else if(!ShopManager.Instance.HasAvailableEmployeeSlot()) {
				transform.Find("GenericWindow/OkButton").GetComponent<Button>().interactable = false;
				transform.Find("GenericWindow/OkButton").transform.GetComponentInChildren<Text>().text = TextManager.NoFreeWorkingLocations();
			}
		}
	}
	
	public void OkButton() {
		// The error path does not set buttonPressed, so the player can still cancel or retry
		// afterwards.
		if(!ShopManager.Instance.EmployeePositionIsFree(employee.EmployeeType)) {
			sfx.clip = errorSound;
			Utils.PlayEffectAudioSource(sfx);
			GameObject multipleEmpWindowNotAllowed = Instantiate(multipleEmpWindowPrefab);
			multipleEmpWindowNotAllowed.GetComponent<MultipleEmployeeNotAllowedWindowCanvas>().Initialize(employee.EmployeeType);
		} else if(!buttonPressed) {
			buttonPressed = true;
			HireEmployee();
		}
	}	
	
	public void HireEmployee() {
		GameObject genericWindow = Instantiate(AssetBundleManager.Instance.GetGenericWindow());
		genericWindow.GetComponent<GenericWindow>().PrintOnWindow(TextManager.CongratsTitle(), TextManager.NewEmployee(employee), false, false);
		ShopManager.Instance.Hire(employee, false);
		Destroy(gameObject);

		// The ad object outlives this window: its XText is shown and its AdButtonObject hidden.
		EmployeeAdAsset asset = npcAd.GetComponent<EmployeeAdAsset>();
		asset.XText.SetActive(true);
		asset.AdButtonObject.SetActive(false);
	}
			
	public void CancelButton() {
		if(!buttonPressed) {
			buttonPressed = true;
			Destroy(gameObject);
		}
	}
}
