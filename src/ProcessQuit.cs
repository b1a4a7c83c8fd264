/*
 * Quit popup button: yes quits and no destroys the popup. Destroying this object clears show, so
 * Escape can reopen the popup.
 */
using UnityEngine;

public class ProcessQuit : MonoBehaviour {

	public bool value;
	public GameObject popup;

	public static bool show = false;

	private void OnMouseUp() {
		if (value) {
			Application.Quit();
		} else {
			Destroy(popup);
		}
	}

	private void OnDestroy() {
		show = false;
	}
}
