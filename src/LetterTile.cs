/*
 * Acts as a selectable letter tile on a side panel. It treats a press and a release less than 0.2
 * world units apart, ending inside its collider, as a tap. Tapping a locked tile shows the lock
 * popup and hides the panel. Otherwise, the tap writes selectIndex into the static selection of
 * the scene named by SidePanel.sceneName, starts the mask transition, and loads that scene half a
 * second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class LetterTile : MonoBehaviour
{
    public Animator lockPopup;
	public SpriteRenderer background, text, shadow;
	public int selectIndex;
    public bool disabled;

    public SidePanel panel;
    /// <summary>
    /// The value -1 means not yet read. Because these fields are static, they survive scene loads,
    /// so only the first tile to start reads PlayerPrefs in a run.
    /// </summary>
    static public int unlock = -1, unlockSmall = -1;

    BoxCollider2D box;
    Vector3 lastPos;

    // Use this for initialization
    void Start ()
    {
        if (unlock == -1)
        {
            unlock = PlayerPrefs.GetInt("unlock");
        }

        if (unlockSmall == -1)
        {
            unlockSmall = PlayerPrefs.GetInt("unlock small");
        }
        // The big map's rule: a letter from E on stays locked until it is bought.
        disabled = LevelList.Locked(selectIndex);
        box = GetComponent<BoxCollider2D>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(Input.GetMouseButtonDown(0))
        {
            lastPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Depth is pinned to the tile's z so that the distance test and the bounds check on
            // release compare points in the tile's plane.
            lastPos.z = transform.position.z;
        }

        if (Input.GetMouseButtonUp(0))
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pos.z = transform.position.z;

            // A release 0.2 units or more from the press is treated as a drag, not a tap.
            if((pos - lastPos).magnitude < 0.2f)
            {
                // Every tile sees every click, so only the tile whose collider holds the release
                // point reacts.
                if (box.bounds.Contains(pos))
                {
                    if (disabled)
                    {
                        lockPopup.SetBool("show", true);
                        panel.preventHidePopup = true;
                        panel.Hide();
                        return;
                    }

                    if (SidePanel.sceneName == "Flashcard")
                    {
                        FlashCardPlaceHolder.selected = selectIndex;
                    }

                    if (SidePanel.sceneName == "Listening")
                    {
                        ListeningPlaceHolder.selected = selectIndex;
                    }

                    if(SidePanel.sceneName == "Writing")
                    {
                        DrawPlaceHolder.selected = selectIndex;
                    }

                    if (SidePanel.sceneName == "Reading")
                    {
                        ReadingController.selected = selectIndex;
                    }

                    if(SidePanel.sceneName == "Activity")
                    {
                        ActivityList.selected = selectIndex;
                    }

                    TransitionAnimator.main.GetComponent<Animator>().SetTrigger("mask");
                    // This flag makes the next scene's TransitionAnimator play the unmask
                    // animation.
                    PlayerPrefs.SetInt("unmask", 1);
                    StartCoroutine("LoadScene");
                }
            }
        }
    }

    IEnumerator LoadScene()
    {
        // The wait gives the mask animation time to cover the screen before the load.
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(SidePanel.sceneName);
    }
}
