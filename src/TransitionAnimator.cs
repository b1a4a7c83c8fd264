/*
 * Controls the scene-entry transition. It registers itself as main, plays unmask and clears the
 * flag when the previous scene set it, and on disable records the scene name as BackScene unless
 * dontRecord is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TransitionAnimator : MonoBehaviour
{
    public static TransitionAnimator main;
    public bool dontRecord;

    void Awake()
    {
        main = this;
    }

    void Start()
    {
        Popup.main.visible = false;

        if(PlayerPrefs.GetInt("unmask") > 0)
        {
            GetComponent<Animator>().SetTrigger("unmask");
            PlayerPrefs.SetInt("unmask", 0);
        }
    }

    void OnDisable()
    {
        if(!dontRecord)
            PlayerPrefs.SetString("BackScene", SceneManager.GetActiveScene().name);
    }
}
