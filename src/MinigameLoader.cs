/*
 * Loads from asset bundles the prefabs a selected level needs, showing percentage progress, and
 * does this only for levels 4 and above. Start picks the level and arms a flag. Update waits for
 * asset bundle setup, then starts the LoadMinigames coroutine once. That coroutine checks
 * connectivity and loads nineteen assets in a fixed order, calling ErrorHandling on any failure.
 * After a final connectivity check it records the level as loaded in PlayerPrefs, so later visits
 * skip the message and ignore failures.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;
using System;

public class MinigameLoader : MonoBehaviour
{
    /// <summary>
    /// The value -1 means use the level chosen in LevelList; any other value forces that level.
    /// </summary>
    public int testLoadLevel = -1;

    public TextMesh text;

    public Animator anim;

    public SceneTransition backButton;

    private int level;

    /// <summary>
    /// Starts true so Update does nothing until Start clears it, then goes back to true once
    /// loading begins, so the coroutine starts only once.
    /// </summary>
    bool start = true;

    private float countTimeStart;

	void Start ()
    {
        if (testLoadLevel == -1) {
            level = LevelList.selectedLevel;
        } else {
            level = testLoadLevel;
        }

        // Levels below 4 need no download, so the loader removes itself before the flag is
        // cleared.
        if (level < 4)
        {
            DestroyObject();
            return;
        }

        // Cleared for every level from 4 up, including already loaded ones, so LoadMinigames runs
        // for them too.
        start = false;

        if (PlayerPrefs.GetInt("Loaded Level " + level) > 0)
        {
            // If loaded already then turn message off
            anim.SetTrigger("disable");
            PlayerPrefs.SetInt("Rabbit Bigmap", level);
        }
	}

    void Update()
    {
        // Polled every frame until bundle setup finishes.
        if (! start && AssetBundleIniter.isAssetBundleInited)
        {
            StartCoroutine("LoadMinigames");

            start = true;
        }
    }

    /// <summary>
    /// Does nothing for a level loaded earlier. Otherwise it presses the back button, shows a
    /// connection toast and clears the bundle manager's dictionary.
    /// </summary>
    void ErrorHandling ()
    {
        // Load nothing
        if (PlayerPrefs.GetInt("Loaded Level " + level) > 0)
        {
            return;
        }

        backButton.MouseDownAction();

        Toast toast = Instantiate(SoundController.main.toast).GetComponent<Toast>();

        toast.text.text = "Please check your internet connection!";

        AssetBundleManager.ClearDictionary();
    }

    IEnumerator LoadMinigames()
    {
        // Check for internet connection
        WWW internet = new WWW("http://abc.game.example/sale");

        yield return internet;

        // A request error or a body that is empty after trimming both count as no connection.
        if (internet.error != null || internet.text.Trim() == string.Empty)
        {
            ErrorHandling();

            yield break;
        }

        Debug.Log("=============== Internet Available");

        countTimeStart = Time.time;

        // Covers every asset below: 1 cover + 6 flashcards + 6 activities + 1 listening + 4
        // reading + 1 writing = 19. Integer division shows 5% after the cover (1*100/19) and 100%
        // after the last.
        int total = 19;
        int current = 0;


        // Load flashcard
        // Cover
        string flashcardPath = "flashcard/flashcard" + level.ToString() + "/";

        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(flashcardPath + "main", "flashcard" + level.ToString(), typeof(GameObject));

        yield return StartCoroutine(request);

        // Either no operation or no GameObject counts as a failure and aborts all remaining loads.
        if (request == null || request.GetAsset<GameObject>() == null)
        {
            ErrorHandling();

            yield break;
        }

        Resources.UnloadUnusedAssets();

        current++;
        text.text = "Loading...(" + current * 100 / total + "%)";
            

        for (int i = 0; i < 6; i++)
        {
            request = AssetBundleManager.LoadAssetAsync(flashcardPath + i.ToString(), "flashcard" + level.ToString() + "-" + i.ToString(), typeof(GameObject));

            yield return StartCoroutine(request);

            if (request == null || request.GetAsset<GameObject>() == null)
            {
                ErrorHandling();

                yield break;
            }

            Resources.UnloadUnusedAssets();

            current++;
            text.text = "Loading...(" + current * 100 / total + "%)";
        }


        // Load activities
        for (int i = level * 6; i < (level + 1) * 6; i++)
        {
            // Each level owns six consecutive activity numbers, e.g. level 4 loads Activity24
            // through Activity29.
            request = AssetBundleManager.LoadAssetAsync("activity/activity" + i.ToString(), "Activity" + i.ToString(), typeof(GameObject));

            yield return StartCoroutine(request);

            if (request == null || request.GetAsset<GameObject>() == null)
            {
                ErrorHandling();

                yield break;
            }

            Resources.UnloadUnusedAssets();

            current++;
            text.text = "Loading...(" + current * 100 / total + "%)";
        }


        // Load listening
        request = AssetBundleManager.LoadAssetAsync("listening/listening" + level.ToString(), "Listening" + level.ToString(), typeof(GameObject));

        yield return StartCoroutine(request);

        if (request == null || request.GetAsset<GameObject>() == null)
        {
            ErrorHandling();

            yield break;
        }

        Resources.UnloadUnusedAssets();

        current++;
        text.text = "Loading...(" + current * 100 / total + "%)";


        // Load reading
        for (int i = 0; i < 4; i++)
        {
            request = AssetBundleManager.LoadAssetAsync("reading/reading" + level.ToString() + "/" + i.ToString(), "reading" + level.ToString() + "-" + i.ToString(), typeof(GameObject));

            yield return StartCoroutine(request);

            if (request == null || request.GetAsset<GameObject>() == null)
            {
                ErrorHandling();

                yield break;
            }

            Resources.UnloadUnusedAssets();

            current++;
            text.text = "Loading...(" + current * 100 / total + "%)";
        }


        // Load writing
        request = AssetBundleManager.LoadAssetAsync("writing/writing" + level.ToString(), "Drawing" + level.ToString(), typeof(GameObject));

        yield return StartCoroutine(request);

        if (request == null || request.GetAsset<GameObject>() == null)
        {
            ErrorHandling();

            yield break;
        }

        Resources.UnloadUnusedAssets();

        current++;
        text.text = "Loading...(" + current * 100 / total + "%)";

        // Check for internet connection
        internet = new WWW("http://abc.game.example/sale");

        yield return internet;

        // Checked again after all loads, so the level is marked loaded only if the connection held
        // to the end.
        if (internet.error != null || internet.text.Trim() == string.Empty)
        {
            ErrorHandling();

            yield break;
        }

        Debug.Log("=============== Internet Available");

        // Plays the closing animation and records the level; Rabbit Bigmap keeps the last loaded
        // level.
        anim.SetTrigger("end");

        PlayerPrefs.SetInt("Loaded Level " + level, 1);
        PlayerPrefs.SetInt("Rabbit Bigmap", level);

        Debug.Log("============ Loading time is: " + (Time.time - countTimeStart) + " seconds");
    }

	void DestroyObject()
	{
		Destroy(this.gameObject);
	}
}
