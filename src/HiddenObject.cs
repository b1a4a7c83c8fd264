/*
 * A tappable object that opens the shared question with its word on its first tap only and plays
 * its optional sound. After a correct answer the question calls Show, which counts it on the
 * controller, plays its particles and turns its sprite, or each child's sprite, white.
 */
using UnityEngine;

public class HiddenObject : MonoBehaviour {

    public ListenQuestion question;
    public string text;

    public ListenController controller;
    public AudioSource audio;

    public bool touched;

    void OnMouseDown()
    {
        if (touched)
            return;

        touched = true;
        question.gameObject.SetActive(true);
        question.SetObject(this, text);
        if (audio != null)
            audio.Play();
    }

    public void Show()
    {
        SoundController.main.listeningCorrect.Play();
        controller.Count();
        GetComponent<ParticleSystem>().Play();
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite != null)
            sprite.color = Color.white;
        else
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).GetComponent<SpriteRenderer>().color = Color.white;
    }

}
