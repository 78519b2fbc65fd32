/*
 * Confirms firing an employee. OkButton closes the window, plays the fire sound on
 * StartDayCanvass, fires the stored employee through ShopManager and reinitializes
 * TaccuinoWindowCanvas; CancelButton only closes.
 */
using UnityEngine;

public class EmployeeFireWindowCanvas : MonoBehaviour {
	private Employee employee;
	
	public void Initialize(Employee emp) {
		employee = emp;
		GetComponent<GenericWindow>().PrintOnWindow(TextManager.Warning(), TextManager.USureFireEmp(employee), true, false);
	}
	
	public void OkButton() {
		Destroy(gameObject);
		GameObject.FindObjectOfType<StartDayCanvass>().PlayFireSound();
		ShopManager.Instance.Fire(employee);
		GameObject.FindObjectOfType<TaccuinoWindowCanvas>().Initialize(1, false);
	}
			
	public void CancelButton() {
		Destroy(gameObject);
	}
}
