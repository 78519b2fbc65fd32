/*
 * Confirms an employee task on an inventory item. Initialize picks the highest-level employee who
 * can take the task and shows its cost. TaskButton charges that cost, records it on the item,
 * queues an EmployeeTask and refreshes the notebook page.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskWindow : MonoBehaviour {

	private InventoryItem item;
	private int taskCost;

	private EmployeeType employeeType;
	private Employee employee;

    public TaskWindow() {
	}

	public void Initialize(InventoryItem invItem, int cost, string empType) {
		item = invItem;
		taskCost = cost;
		employeeType = EmployeeTypeMethods.getEmployeeType(empType);
		employee = Utils.GetHighestLevelEmployee(ShopManager.Instance.GetTaskableEmployeeList(employeeType));
		gameObject.GetComponent<GenericWindow>().PrintOnWindow(TextManager.JobRequested(), TextManager.JobRequestedDescription(employee, invItem.Item, taskCost), true);

		// With too little cash, the first Button under GenericWindow is disabled and the task
		// button text says there is not enough money.
		if (taskCost > GameManager.Instance.Game.Cash) {
			transform.Find("GenericWindow").transform.GetComponentInChildren<Button>().interactable = false;	
			transform.Find("GenericWindow/TaskButton").transform.GetComponentInChildren<Text>().text = TextManager.NotEnoughMoney();
		} else {
			transform.Find("GenericWindow/TaskButton").transform.GetComponentInChildren<Text>().text = TextManager.BeginTask();
		}
	}


	public void TaskButton() {
		GameManager.Instance.Game.Pay(taskCost);
		// The cost is added to what the item has already been paid for, on top of being charged to
		// the game's cash.
		item.Payed += taskCost;

		EmployeeTask employeeTask = new EmployeeTask();
		employeeTask.EmployeeId = employee.Id;
		employeeTask.InventoryItemId = item.Id;
        employeeTask.Life = employee.GetTaskLife(item.Item);
		employeeTask.Cost = taskCost;

		GameManager.Instance.Game.Shop.EmployeeTasks.Add(employeeTask);

		TaccuinoWindowCanvas.Instance.PopulatePage();
		Destroy(gameObject);
	}
}
