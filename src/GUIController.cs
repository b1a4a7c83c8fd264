using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Set Name" screen: the child types a name on the on-screen keyboard, it is stored under
/// "name" and the game goes on to "Main Menu". A tap on the name opens the keyboard again.
/// </summary>
public class GUIController : MonoBehaviour
{
    /// <summary>
    /// Set before loading this scene to edit the stored name; without it a stored name skips the
    /// screen.
    /// </summary>
    public static bool stay;

    private TouchScreenKeyboard keyboard;
    private bool lastDone = true;

    void Start()
    {
        if (!stay && PlayerPrefs.GetString("name") != string.Empty)
        {
            SceneManager.LoadScene("Main Menu");
            return;
        }
        stay = false;
        OnMouseUp();
    }

    private void OnMouseUp()
    {
        keyboard = TouchScreenKeyboard.Open(PlayerPrefs.GetString("name"));
    }

    void Update()
    {
        if (keyboard != null)
        {
            GetComponent<TextMesh>().text = keyboard.text;
            if (!lastDone && keyboard.done && !keyboard.wasCanceled)
            {
                PlayerPrefs.SetString("name", keyboard.text);
                SceneManager.LoadScene("Main Menu");
            }
            lastDone = keyboard.done;
        }
    }
}
