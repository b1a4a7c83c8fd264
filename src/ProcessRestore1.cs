/*
 * Removes its object as soon as it starts; a click would restore purchases.
 */
using UnityEngine;

public class ProcessRestore1 : MonoBehaviour {

	private void Start() {
		Destroy(gameObject);
	}

	private void OnMouseUp() {
		Purchaser.main.RestorePurchases();
	}
}
