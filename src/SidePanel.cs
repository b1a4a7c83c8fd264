using UnityEngine;

/// <summary>
/// The revision menu's panel of letter tiles. The menu's lesson buttons are SceneTransitions whose
/// shop is this panel's animator and whose sceneName is their lesson: the one released under the
/// pointer opens the panel for that lesson, in revision.
/// </summary>
public class SidePanel : MonoBehaviour
{
    public static string sceneName;
    public bool preventHidePopup;
    public SceneTransition[] lessons;

    void Update()
    {
        if (Popup.main.visible || !Input.GetMouseButtonUp(0))
            return;

        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        foreach (SceneTransition lesson in lessons)
        {
            pos.z = lesson.transform.position.z;
            if (lesson.GetComponent<BoxCollider2D>().bounds.Contains(pos))
            {
                sceneName = lesson.sceneName;
                BackButton.backToRevision = true;
                Popup.main.visible = true;
            }
        }
    }

    public void Hide()
    {
        GetComponent<Animator>().SetBool("show", false);
        // LetterTile keeps the popup flag for its lock popup.
        if (!preventHidePopup)
            Popup.main.visible = false;
    }
}
