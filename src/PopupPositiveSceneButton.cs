/*
 * Confirm button that shrinks away and optionally triggers an animator. After animDelay it plays
 * the mask transition, and 0.5 seconds later it clears the popup flag and loads sceneName.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopupPositiveSceneButton : MonoBehaviour {

	public string sceneName;
	public Animator anim;
	public float animDelay;

	/// <summary>
	/// -1 means the 0.2 second shrink to zero scale is not running.
	/// </summary>
	private float startTime = -1;
	
	private void OnMouseDown() {
		StartCoroutine("DoLoadScene");
	}

	private IEnumerator DoLoadScene() {
		// Disabling the collider stops a second press from starting the load again.
		GetComponent<BoxCollider2D>().enabled = false;
		startTime = Time.time;
		if (anim != null) {
			anim.SetTrigger("start");
		}

		yield return new WaitForSeconds(animDelay);
		TransitionAnimator.main.GetComponent<Animator>().SetTrigger("mask");
		PlayerPrefs.SetInt("unmask", 1);
		yield return new WaitForSeconds(0.5f);

		Popup.main.visible = false;
		SceneManager.LoadScene(sceneName);
	}

	private void Update() {
		if (startTime != -1) {
			Vector3 s = transform.localScale;
			s.x = Mathf.SmoothStep(1, 0, (Time.time - startTime) / 0.2f);

			if (Time.time - startTime > 0.2f) {
				startTime = -1;
				s.x = 0;
			}
			s.y = s.x;

			transform.localScale = s;
		}
	}

}
