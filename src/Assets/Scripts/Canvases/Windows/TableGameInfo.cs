/*
 * Drives the table's change popup and its notebook button. Start caches the popup parts and starts
 * four watcher coroutines, which poll inventory size, employee count, reputation and visible
 * outcome count. Each watcher waits until the popup animator's Showing flag is off and its value
 * has moved, then shows the matching popup and records the new value. All four share one popup
 * element, so the Showing check keeps one change from overwriting another mid-animation.
 * InventoryButton plays the go-out animation and opens the notebook once IsIn turns false.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TableGameInfo : MonoBehaviour {

	[SerializeField]
	private bool isIn = true;

	[SerializeField]
	private GameObject taccuinoWindow;

	[SerializeField]
	private GameObject inventoryButtonObject;

	[SerializeField]
	private GameObject inventoryChangeElement;

	[SerializeField]
	private Sprite itemImage;

	[SerializeField]
	private Sprite employeeImage;
	
	[SerializeField]
	private Sprite badGuyImage;

	[SerializeField]
	private Sprite goodGuyImage;

	[SerializeField]
	private Sprite outcomeImage;

	/// <summary>
	/// -1 means not yet observed. The first reading of each value is stored without a popup, so the
	/// starting totals never animate.
	/// </summary>
	private int inventoryCount = -1;
	private int employeeCount = -1;
	private int reputationCount = -1;
	private int outcomeCount = -1;

	private Transform inventoryChangeText;
	private Transform inventoryChangeIcon;
	private Button inventoryButton;

	private Animator inventoryChangeAnimator;

	private void Start() {
		inventoryChangeText = inventoryChangeElement.transform.Find("InventoryChangeText");
		inventoryChangeIcon = inventoryChangeElement.transform.Find("InventoryChangeIcon");
		inventoryButton = inventoryButtonObject.GetComponent<Button>();
		inventoryChangeAnimator = inventoryChangeElement.GetComponent<Animator>();

		// Started after the caching above because every watcher condition reads
		// inventoryChangeAnimator.
		StartCoroutine(InventoryAnimationWatcher());
		StartCoroutine(EmployeeAnimationWatcher());
		StartCoroutine(ReputationAnimationWatcher());
		StartCoroutine(OutcomeAnimationWatcher());
	}

    private void OnDestroy() {
        StopCoroutine(IEInventoryButton());
		StopCoroutine(InventoryAnimationWatcher());
		StopCoroutine(EmployeeAnimationWatcher());
		StopCoroutine(ReputationAnimationWatcher());
		StopCoroutine(OutcomeAnimationWatcher());
    }

    private IEnumerator InventoryAnimationWatcher() {
		while (true) {
			yield return new WaitUntil(() => !inventoryChangeAnimator.GetBool("Showing") && ShopManager.Instance.GetNumberOfItemsInInventory() != inventoryCount);

			// Example: with 5 recorded and 7 items now, the popup shows +2 and inventoryCount
			// becomes 7. Several changes made while a popup is showing appear as one net change
			// once Showing clears.
			if (inventoryCount != -1) {
				ShowInventoryChange(true, inventoryCount, ShopManager.Instance.GetNumberOfItemsInInventory());
			} 
			inventoryCount = ShopManager.Instance.GetNumberOfItemsInInventory();
		}
	}

	private IEnumerator EmployeeAnimationWatcher() {
		while (true) {
			yield return new WaitUntil(() => !inventoryChangeAnimator.GetBool("Showing") && ShopManager.Instance.TotalEmployeeCount() != employeeCount);

			if (employeeCount != -1) {
				ShowInventoryChange(false, employeeCount, ShopManager.Instance.TotalEmployeeCount());
			} 
			employeeCount = ShopManager.Instance.TotalEmployeeCount();
		}
	}

	private IEnumerator ReputationAnimationWatcher() {
		while (true) {
			yield return new WaitUntil(() => !inventoryChangeAnimator.GetBool("Showing") && GameManager.Instance.Game.Reputation != reputationCount);

			if (reputationCount != -1) {
				ShowReputationChange(reputationCount, GameManager.Instance.Game.Reputation);
			} 
			reputationCount = GameManager.Instance.Game.Reputation;
		}
	}

	private IEnumerator OutcomeAnimationWatcher() {
		while (true) {
			// Only growth triggers here. If the outcome count drops, outcomeCount keeps the higher
			// value and no popup shows until the count passes it again.
			yield return new WaitUntil(() => !inventoryChangeAnimator.GetBool("Showing") && GameManager.Instance.Game.GetVisibleEncounterOutcomeListCount() > outcomeCount);

			if (outcomeCount != -1) {
				ShowOutcomeChange();
			} 
			outcomeCount = GameManager.Instance.Game.GetVisibleEncounterOutcomeListCount();
		}
	}

    private void ShowInventoryChange(bool itemsChanged, int prevValue, int nextValue) {

		int inventoryChange = nextValue - prevValue;
		// The sign is written by hand and the magnitude comes from Mathf.Abs. A change from 5 to 3
		// prints "-" plus the localized 2 with red outlines, and any increase gets "+" and green.
		// Zero never reaches here because the watchers only call this on a changed value.
		inventoryChangeText.GetComponent<Text>().text = (inventoryChange > 0 ? "+" : "-") + Utils.GetLocalizedStringForNumber(Mathf.Abs(inventoryChange));
		inventoryChangeText.GetComponent<Outline>().effectColor = inventoryChange > 0 ? TextManager.GREEN_TEXT_COLOR : TextManager.RED_TEXT_COLOR;

		inventoryChangeIcon.GetComponent<Image>().sprite = itemsChanged ? itemImage : employeeImage;
		inventoryChangeIcon.GetComponent<Outline>().effectColor = inventoryChange > 0 ? TextManager.GREEN_TEXT_COLOR : TextManager.RED_TEXT_COLOR;

		inventoryChangeAnimator.SetTrigger("ShowInventoryChange");
	}

	private void ShowReputationChange(int prevValue, int nextValue) {

		int reputationChange = nextValue - prevValue;
		inventoryChangeText.GetComponent<Text>().text = string.Empty;

		// No number is shown for reputation. Only the icon tells the direction, and a drop uses
		// the bad-guy image.
		inventoryChangeIcon.GetComponent<Image>().sprite = reputationChange > 0 ? goodGuyImage : badGuyImage;
		inventoryChangeIcon.GetComponent<Outline>().effectColor = TextManager.BLACK_TEXT_COLOR;

		inventoryChangeAnimator.SetTrigger("ShowInventoryChange");
	}

	private void ShowOutcomeChange() {

		inventoryChangeText.GetComponent<Text>().text = string.Empty;

		inventoryChangeIcon.GetComponent<Image>().sprite = outcomeImage;
		inventoryChangeIcon.GetComponent<Outline>().effectColor = TextManager.BLACK_TEXT_COLOR;

		inventoryChangeAnimator.SetTrigger("ShowInventoryChange");
	}

	public void SetInventoryButton(bool state) {
		inventoryButton.interactable = state;
	}

	public void InventoryButton() {
		// Disabling the button first keeps repeated taps from starting more go-out coroutines. It
		// stays disabled until SetInventoryButton(true) is called.
		SetInventoryButton(false);
		StartCoroutine(IEInventoryButton());
	}

	private IEnumerator IEInventoryButton() {
        GetComponent<Animator>().SetTrigger("taccuinoMGGoOut");

		// Resumes once IsIn is set to false, so the notebook opens on page 2 only after the table
		// has gone out.
		yield return new WaitUntil(() => isIn == false);

		taccuinoWindow.SetActive(true);
		taccuinoWindow.GetComponent<TaccuinoWindowCanvas>().Initialize(2, true);
		taccuinoWindow.GetComponent<TaccuinoWindowCanvas>().TaccuinoGo();
	}
	

	public bool IsIn {
		get {
			return isIn;
		}
		set {
			isIn = value;
		}
	}
}
