/*
 * After five clicks, zeroes the unlock and level keys for indices 0–25 and the gem, star and
 * Redeem keys, clears the asset bundle cache, and reloads the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HiddenReset : MonoBehaviour
{
    int count;

	void OnMouseUp ()
    {
        count++;
        if(count == 5)
        {
            for(int i = 0; i < 26; i++)
            {
                PlayerPrefs.SetInt("unlock " + i, 0);
                PlayerPrefs.SetInt("unlock small " + i, 0);
                PlayerPrefs.SetInt("Loaded Level " + i, 0);
            }
            PlayerPrefs.SetInt("gem", 0);
            PlayerPrefs.SetInt("star", 0);
            PlayerPrefs.SetInt("Redeem", 0);

            Caching.CleanCache();
            
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
	}
}
