/*
 * Lets the player type a redeem code on the touch keyboard, checks it by web request and reacts to
 * the reply. "1" saves the Redeem flag and refreshes prices in whichever linked views are set, "2"
 * shows the used popup, and anything else shows the failed one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Redeem : MonoBehaviour {

	public PurchasePopup purchasePopup;
	public IAPList iapList;

	private TouchScreenKeyboard keyboard;
	private bool lastDone = true;
	public GameObject success;
	public GameObject failed;
	public GameObject used;
	
	private void OnMouseUp() {
		keyboard = TouchScreenKeyboard.Open("");
	}

	private void Update() {
		if (keyboard != null) {
			// Fires once, on the frame done turns true, and skips canceled input.
			if (!lastDone && keyboard.done && !keyboard.wasCanceled) {
				StartCoroutine("CheckCode", keyboard.text);
			}
			lastDone = keyboard.done;
		}
	}

	private IEnumerator CheckCode(string code) {
		WWW www = new WWW("http://game-server.example/redeem/" + keyboard.text);
		yield return www;
		Debug.Log(www.text);

		string answer = www.text.Trim();
		if (answer == "1") {
			PlayerPrefs.SetInt("Redeem", 1);
			Instantiate(success);
			if (purchasePopup != null) {
				purchasePopup.UpdatePrice();
				purchasePopup.NewPriceEffect();
			}
			if (iapList != null) {
				iapList.UpdatePrice();
			}
		} else if (answer == "2") {
			Instantiate(used);
		} else {
			Instantiate(failed);
		}
	}
}
