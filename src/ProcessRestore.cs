/*
 * Yes restores purchases when the store is initialized; both answers close the popup and clear its
 * flag.
 */
using UnityEngine;

public class ProcessRestore : MonoBehaviour {

	public bool value;
	public GameObject popup;

	private void OnMouseUp() {
		if (value) {
			if (Purchaser.main.IsInitialized()) {
				Purchaser.main.RestorePurchases();
			}
		}
		Destroy(popup);
		Popup.main.visible = false;
	}
}
