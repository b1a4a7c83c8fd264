/*
 * Opens the restore confirmation popup when the object is clicked.
 */
using UnityEngine;

public class RestorePurchase : MonoBehaviour {

	public GameObject restorePopup;

	private void OnMouseUp() {
		Instantiate(restorePopup);
	}
}
