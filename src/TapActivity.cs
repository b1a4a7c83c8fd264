/*
 * Runs one flashcard scene. Each click fires the next animator trigger in order, and once
 * completion is marked, a click returns to the Flashcard scene. Completion comes from Finish
 * directly when no audio source is set; otherwise PlayAudio plays the optional pre-sound, then the
 * clip, and then completes. Completion writes the key CardManager reads to flip the card. Setting
 * returnFromCard lets CardManager detect the return.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class TapActivity : MonoBehaviour
{
    public Animator animator;
    public string[] triggers;
    public GameObject tapTap;
    public AudioSource audio;
    int index;
    bool finish;
    bool tapshow;

    // Use this for initialization
    void Start ()
    {
        CardManager.returnFromCard = true;
        StartCoroutine("DelayAnimation");
    }

    IEnumerator DelayAnimation()
    {
        // The animation is held frozen for the first second of the scene.
        animator.speed = 0;
        yield return new WaitForSeconds(1f);
        animator.speed = 1;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // With 3 triggers, clicks 1–3 fire them in turn, and later clicks do nothing until
            // finish is set.
            if (index < triggers.Length)
            {
                animator.SetTrigger(triggers[index]);
                index++;
                tapTap.SetActive(false);
                tapshow = true;
            }
            else if (finish)
            {
                StartCoroutine("Return");
            }
        }

        // Toast.show prevents stacking a second toast while one is on screen.
        if(!Toast.show)
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                Toast toast = Instantiate(SoundController.main.toast).GetComponent<Toast>();
                toast.text.text = "You cannot go back on this stage";
            }
        }
	}

    IEnumerator Return()
    {
        TransitionAnimator.main.GetComponent<Animator>().SetTrigger("mask");
        yield return new WaitForSeconds(0.5f);
        PlayerPrefs.SetInt("unmask", 1);
        SceneManager.LoadScene("Flashcard");
    }

    void Finish()
    {
        if (audio == null)
        {
            finish = true;
            tapTap.SetActive(true);
            PlayerPrefs.SetInt("flashcard" + FlashCardPlaceHolder.selected + "/" + SceneManager.GetActiveScene().name, 1);
        }
    }

    void PlayAudio ()
    {
        if (audio != null)
        {
            StartCoroutine("PlayAudioCoroutine");
        }
    }

    IEnumerator PlayAudioCoroutine()
    {
        // This clip is the preSound that CardManager assigned for the current set.
        if (SoundController.main != null && SoundController.main.preFlashCard.clip != null)
        {
            SoundController.main.preFlashCard.Play();
            yield return new WaitForSeconds(SoundController.main.preFlashCard.clip.length);
        }

        audio.Play();
        yield return new WaitForSeconds(audio.clip.length);
        finish = true;
        tapTap.SetActive(true);
        PlayerPrefs.SetInt("flashcard" + FlashCardPlaceHolder.selected + "/" + SceneManager.GetActiveScene().name, 1);
    }

    IEnumerator ShowTap()
    {
        yield return new WaitForSeconds(1);
        // The hint appears only if no trigger has fired during the one-second wait.
        if (!tapshow)
        {
            tapTap.SetActive(true);
            tapshow = true;
        }
    }
}
