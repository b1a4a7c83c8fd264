/*
 * Counts down the hidden objects still unfound; once count reaches zero or below, Finish records
 * the step unless revisiting, then after one second plays a compliment and shows the popup.
 * SetQuestion points every object at one question.
 */
using UnityEngine;
using System.Collections;

public class ListenController : MonoBehaviour {

    public int count;
    public Animator popup;

    public HiddenObject[] objects;

    public void Count()
    {
        count--;
        if (count <= 0)
            StartCoroutine("Finish");
    }

    IEnumerator Finish()
    {
        if (!BackButton.backToRevision)
            RabbitController.FinishStep(1);

        yield return new WaitForSeconds(1);
        SoundController.main.RandomCompliment();
        popup.SetTrigger("show");
    }

    public void SetQuestion(ListenQuestion question)
    {
        for (int i = 0; i < objects.Length; i++)
            objects[i].question = question;
    }

}
