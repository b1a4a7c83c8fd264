/*
 * Leaves the scene on click or Escape: it plays the mask transition, waits half a second, then
 * loads the small map or the minigame scene, depending on the static flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class BackButton : MonoBehaviour
{
    public static bool backToRevision;

	IEnumerator OnMouseDown()
    {
        TransitionAnimator.main.GetComponent<Animator>().SetTrigger("mask");
        yield return new WaitForSeconds(0.5f);
        Popup.main.visible = false;
        // TransitionAnimator reads this flag in the next scene and clears it.
        PlayerPrefs.SetInt("unmask", 1);
        if (!backToRevision)
            SceneManager.LoadScene("Small Map");
        else
            SceneManager.LoadScene("Minigame");
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine("OnMouseDown");
        }
    }
}
