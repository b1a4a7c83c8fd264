/*
 * Plays the touch animation and passes this choice's letter to the question.
 */
using UnityEngine;

public class ListenSelect : MonoBehaviour {

    public ListenQuestion question;
    public TextMesh text;
    public Animator anim;

    void OnMouseDown()
    {
        anim.SetTrigger("touch");
        question.Answer(text.text);
    }

}
