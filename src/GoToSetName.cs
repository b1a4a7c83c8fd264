/*
 * On press, sets GUIController.stay and plays the mask transition, then after 0.25 seconds sets
 * the unmask flag and loads the Set Name scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToSetName : MonoBehaviour {

	private void OnMouseDown() {
		GUIController.stay = true;
		StartCoroutine("LoadScene", "Set Name");
	}

	private IEnumerator LoadScene(string sceneName) {
		TransitionAnimator.main.GetComponent<Animator>().SetTrigger("mask");
		yield return new WaitForSeconds(0.25f);

		PlayerPrefs.SetInt("unmask", 1);
		SceneManager.LoadScene(sceneName);
	}
}
