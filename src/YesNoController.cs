/*
 * Plays a prompt once the scene is ready and quits on Escape. Unless the static stay flag was set,
 * a stored non-empty name sends the player straight to the Set Name scene.
 */
using UnityEngine;
using System.Collections;

public class YesNoController : MonoBehaviour
{
    public static bool stay = false;
    public AudioSource audio;
    private bool played = false;
    
	void Start()
    {
	    if(stay)
        {
            stay = false;
            audio.Play();
            played = true;
        }
        else
        {
            if(PlayerPrefs.GetString("name") != string.Empty)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Set Name");
            }
        }
	}
    
    IEnumerator PlayAudio()
    {
        yield return new WaitForSeconds(0.1f);
        audio.Play();
    }
	
	void Update ()
    {
        // Without stay, the audio waits until no level is loading and then plays after 0.1 s;
        // played keeps it to a single play.
        if (!played)
        {
            if (!Application.isLoadingLevel)
            {
                StartCoroutine("PlayAudio");
                played = true;
            }
        }
        
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
	}
}
