/*
 * Resets static state of BackButton and LetterTile when the main menu opens, asks for webcam
 * permission, and shows the quit popup on Escape, with ProcessQuit.show stopping a second popup
 * from opening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

	public GameObject quitPopup;

	IEnumerator Start() {
		BackButton.backToRevision = false;
		LetterTile.unlock = -1;
		LetterTile.unlockSmall = -1;
		
		yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
    }

    // Update is called once per frame
	void Update () {
		if (!ProcessQuit.show && Input.GetKeyDown(KeyCode.Escape)) {
			ProcessQuit.show = true;
			Instantiate(quitPopup);
		}
	}
}
