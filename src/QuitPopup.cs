/*
 * Shows a quit confirmation when Escape is pressed, hides it through the animator's show flag, and
 * quits on request.
 */
using UnityEngine;

public class QuitPopup : MonoBehaviour
{

    public Animator anim;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Show();
        }
    }

    public void Show()
    {
        anim.SetBool("show", true);
    }

    public void Hide()
    {
        anim.SetBool("show", false);
    }

    public void Quit()
    {
        Application.Quit();
    }

}
