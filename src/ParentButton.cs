/*
 * Guards the parents area with an addition question. A press shows a popup with a random sum, and
 * Answer either loads the Parents scene or closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ParentButton : MonoBehaviour {

	public Animator popup;
	public TextMesh question;
	public TextMesh[] options;

	private int correct = 0;

	void Start () {
		Popup.main.visible = false;
	}

	private void OnMouseUp() {
		int a = Random.Range(30,100);
		int b = Random.Range(30,100);
		question.text = a + " + " + b + " =  ?";

		for (int i = 0; i < options.Length; ++i) {
			do {
				// Wrong options are 60 to 199 and are rerolled while equal to the sum; a and b are
				// 30 to 99, so the sum is 60 to 198.
				options[i].text = Random.Range(60,200).ToString();
			} while (options[i].text == (a+b).ToString());
		}
		// correct records which slot holds the answer, for Answer to compare against.
		correct = Random.Range(0, options.Length);
		options[correct].text = (a+b).ToString();

		popup.SetBool("show", true);
		Popup.main.visible = true;
	}

	public void Answer(int id) {
		if (id == correct) {
			StartCoroutine("LoadParentScene");
			SoundController.main.activityCorrect.Play();
		} else {
			popup.SetBool("show", false);
			Popup.main.visible = false;
			SoundController.main.activityIncorrect.Play();
		}
	}

	private IEnumerator LoadParentScene() {
		TransitionAnimator.main.GetComponent<Animator>().SetTrigger("mask");
		PlayerPrefs.SetInt("unmask", 1);
		yield return new WaitForSeconds(0.5f);

		SceneManager.LoadScene("Parents");
	}
}
