/*
 * Shows a sale button and popup based on a sale flag fetched by web request once per run. The
 * static sale is -1 before the check, 0 for no sale and 1 for a sale, and the check is skipped as
 * 0 when every unlock is already owned. On the main menu the first positive result queues an
 * automatic popup, which Update shows once no other popup is visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Gift : MonoBehaviour {

	public GameObject salePopup;

	public static Gift main;

	private bool schedulePopup = false;

	private static bool showed = false;

	public static int sale = -1;

	public static bool boughtAll() {
		bool allBought = true;
		// Checks the keys "unlock 4" through "unlock 25", 22 in all.
		for (int i = 4; i < 26; ++i) {
			if (PlayerPrefs.GetInt("unlock " + i.ToString()) == 0) {
				allBought = false;
			}
		}
		return allBought;
	}

	// Use this for initialization
	void Start () {
		main = this;

		if (sale != 1) {
			GetComponent<BoxCollider2D>().enabled = false;

			transform.GetChild(0).gameObject.SetActive(false);
		}

		if (sale == -1) {
			StartCoroutine("CheckSale");
		}
	}

	private IEnumerator CheckSale() {
		if (boughtAll()) {
			sale = 0;
			yield break;
		}
		WWW www = new WWW("http://game-server.example/sale");
		
		yield return www;
		Debug.Log("Sale: " + www.text);

		if (www.text.Trim() == "1") {
			sale = 1;
			GetComponent<BoxCollider2D>().enabled = true;

			transform.GetChild(0).gameObject.SetActive(true);
			
			if (!showed) {
				if (SceneManager.GetActiveScene().name == "Main Menu") {
					schedulePopup = true;
				}
			}
		} else {
			sale = 0;
		}
	}

	private void Update() {
		if (!Popup.main.visible && schedulePopup) {
			schedulePopup = false;
			showed = true;
			Instantiate(salePopup);
		}
	}

	private void OnMouseUp() {
		StartCoroutine("ShowSalePopup");
	}

	private IEnumerator ShowSalePopup() {
		yield return new WaitForSeconds(0.2f);
		if (!Popup.main.visible) {
			Popup.main.visible = true;
			Instantiate(salePopup);
		}
	}
}
