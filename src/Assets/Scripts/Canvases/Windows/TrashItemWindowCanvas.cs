/*
 * Confirms trashing an inventory item. OkButton plays the trash sound on the notebook's audio
 * source, removes the item from the shop and redraws notebook page 2.
 */
using UnityEngine;

public class TrashItemWindowCanvas : MonoBehaviour {

	[SerializeField]
	private AudioClip trashSound;
	
	private InventoryItem item;

	public TrashItemWindowCanvas() {
	}

	public void Initialize(InventoryItem item) {
		this.item = item;
		GetComponent<GenericWindow>().PrintOnWindow(TextManager.TrashItemTitle(), TextManager.TrashItemDescription());
	}

	public void OkButton() {		
		// Remove from inventory
		TaccuinoWindowCanvas taccuinoWindowCanvas = FindObjectOfType<TaccuinoWindowCanvas>();
		taccuinoWindowCanvas.Sfx.clip = trashSound;
		Utils.PlayEffectAudioSource(taccuinoWindowCanvas.Sfx);

		// Destroy takes effect at the end of the frame, so the rest of this method still runs.
		Destroy(gameObject);

		ShopManager.Instance.RemoveItem(item);

		taccuinoWindowCanvas.Initialize(2, false);
	}
}
