/*
 * Blocks the back key on this page by showing a toast instead, unless a toast is already shown.
 */
using UnityEngine;

public class IntroductionPage : MonoBehaviour {

	public Toast toast;

	void Update () {
		if (Toast.show) {
			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			Toast t = Instantiate(toast).GetComponent<Toast>();
			t.text.text = "You cannot go back on this stage";
		}
	}
}
