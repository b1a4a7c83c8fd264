/*
 * Two-choice prompt for a hidden object's word: SetObject shows the word without its first letter
 * and puts the correct letter and a different random capital on the two selects in random order. A
 * matching answer closes it, shows the letter and, a second later, reveals the object, starts the
 * placeholder's tap prompt and hides this prompt. A wrong answer plays the wrong animation and
 * sound and leaves it open.
 */
using UnityEngine;
using System.Collections;

public class ListenQuestion : MonoBehaviour {

    public HiddenObject hidden;
    public TextMesh endText;
    public ListenSelect select1;
    public ListenSelect select2;
    public TextMesh questionMark;
    public Animator wrong;

    public GameObject tap;
    public ListeningPlaceHolder placeHolder;

    private string original;
    /// <summary>
    /// Starts true, so Answer ignores taps until SetObject opens the prompt.
    /// </summary>
    private bool closed = true;

    void OnEnable()
    {
        tap.SetActive(false);
        // Each time the prompt appears, the tap prompt is hidden and the placeholder's running
        // coroutines are stopped.
        placeHolder.StopAllCoroutines();
    }

    public void SetObject(HiddenObject o, string text)
    {
        closed = false;
        questionMark.text = "?";
        hidden = o;
        original = text;
        endText.text = text.Substring(1);
        int firstLetter = text[0];
        int wrongLetter = 'A'+Random.Range(0, 26);
        while (wrongLetter == firstLetter)
            wrongLetter = 'A'+Random.Range(0, 26);
        if (Random.value < 0.5f)
        {
            select1.text.text = ((char)firstLetter).ToString();
            select2.text.text = ((char)wrongLetter).ToString();
        }
        else
        {
            select2.text.text = ((char)firstLetter).ToString();
            select1.text.text = ((char)wrongLetter).ToString();
        }
    }

    public void Answer(string text)
    {
        if (closed)
            return;

        if (text[0] == original[0])
        {
            closed = true;
            questionMark.text = text;
            StartCoroutine("Show");

            SoundController.main.RandomCompliment();
        }
        else
        {
            wrong.SetTrigger("show");
            SoundController.main.listeningIncorrect.Play();
        }
    }

    IEnumerator Show()
    {
        yield return new WaitForSeconds(1);
        hidden.Show();
        placeHolder.StartCoroutine("ShowTap");
        gameObject.SetActive(false);
    }

}
