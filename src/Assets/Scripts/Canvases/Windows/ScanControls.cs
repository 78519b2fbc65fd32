/*
 * Opens a scan window for the customer at the front of NPCQueue's visible queue. ScanNPC and
 * ScanItem differ only in the flag passed to Initialize, which is true for the item scan.
 */
using System.Linq;
using UnityEngine;

public class ScanControls : MonoBehaviour {

	public GameObject itemDetailsWindowPrefab;
	public GameObject scanWindowPrefab;

	GameObject scanWindow;

	public void ScanNPC() {
		scanWindow = Instantiate(scanWindowPrefab);
		// ElementAt(0) throws on an empty queue.
		NPCAsset visibleCustomer = GameObject.Find("NPCQueue").GetComponent<NPCQueue>().VisibleCustomerQueue.ElementAt(0);
		scanWindow.GetComponent<ScanWindowCanvas>().Initialize(visibleCustomer, false);
	}

	public void ScanItem() {
		scanWindow = Instantiate(scanWindowPrefab);
		NPCAsset visibleCustomer = GameObject.Find("NPCQueue").GetComponent<NPCQueue>().VisibleCustomerQueue.ElementAt(0);
		scanWindow.GetComponent<ScanWindowCanvas>().Initialize(visibleCustomer, true);
	}
}
