/*
 * Runs a five-step level path. On start it reads the selected level's progress, builds that
 * level's path, places the rabbit on the last finished step, and lets Update slide it to the
 * current step; once all five steps are done it shows a completion popup instead. Touching the
 * rabbit opens the current step's activity scene. The static step and recordResult values carry
 * progress between scene loads, and FinishStep advances and saves it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RabbitController : MonoBehaviour
{
    public static bool recordResult;
    /// <summary>
    /// Start reads saved progress only while this is true, then clears it, so later loads keep the
    /// static step as it stands.
    /// </summary>
    public static bool firstTime = false;
    public static bool preventAnimation;
    public static int step;
    
    public Animator rabbit;
    public Animator tap;
    public GameObject[] paths;
    public Sprite[] active;
    public Sprite[] passed;
    public CompleteAnimator complete;
    public Sprite[] decors;
    public GameObject popup;
    
    /// <summary>
    /// -1 means unused; any other value overrides the level or step in Start.
    /// </summary>
    public int testStep = -1;
    public int testLevel = -1;
    
    PathController path;
        
    /// <summary>
    /// -1 means no jump is running; Update moves the rabbit only while this holds a start time.
    /// </summary>
    float startTime = -1;
    Vector3 fromPos;
    Vector3 toPos;
    /// <summary>
    /// Index of the step the rabbit starts on, which stays active until the jump ends.
    /// </summary>
    int stand;
    
    /// <summary>
    /// Marks step s done and makes the next one current; FinishStep(2) sets step to 3 and, while
    /// recording, saves 3 for the selected level.
    /// </summary>
    public static void FinishStep(int s)
    {
        step = s+1;
        if(recordResult)
        {
            PlayerPrefs.SetInt("unlock small "+LevelList.selectedLevel, step);
        }
    }
    
    IEnumerator ShowTap()
    {
        yield return new WaitForSeconds(3);
        tap.transform.position = rabbit.transform.position;
        tap.SetBool("visible", true);
    }

    IEnumerator Start()
    {
        // Resets the saved reading index each time the path is entered.
        PlayerPrefs.SetInt("reading index", 0);
        
        if(testLevel != -1)
            LevelList.selectedLevel = testLevel;
        
        if(firstTime)
        {
            step = PlayerPrefs.GetInt("unlock small "+LevelList.selectedLevel);
            // A saved value above 4 means the level was already completed, so the path replays
            // from step 0 without saving progress or granting rewards.
            if(step > 4)
            {
                recordResult = false;
                step = 0;
            }
            else
                recordResult = true;
            firstTime = false;
        }
            
        if(testStep != -1)
            step = testStep;
        
        // The path prefab cycles with the level number. Decorations take five sprites per level,
        // so level 2 starts at decors[10].
        path = Instantiate(paths[LevelList.selectedLevel%paths.Length]).GetComponent<PathController>();
        path.transform.parent = transform;
        for(int i = 0;i < path.sprites.Count;i++)
        {
            path.sprites[i].sprite = decors[LevelList.selectedLevel*5+i];
        }
        
        // The rabbit starts one step behind the current one so it can jump forward. At step 0, or
        // when preventAnimation was set, it starts on the current step itself.
        stand = step;
        if(step > 0)
            stand = step-1;
        if(preventAnimation)
        {
            preventAnimation = false;
            stand = step;
        }
        Debug.Log("Go from "+stand+" to "+step);
        
        Vector3 pos = path.steps[stand].transform.position;
        pos.z = 0;
        rabbit.transform.position = pos;
        
        path.steps[stand].GetComponent<SpriteRenderer>().sprite = active[stand];
        for(int i = 0;i < stand;i++)
        {
            path.steps[i].GetComponent<SpriteRenderer>().sprite = passed[i];
        }
        
        // Step 5 means all five steps are done. Otherwise wait, trigger the jump animation and set
        // up the move that Update carries out.
        if(step < 5)
        {
            yield return new WaitForSeconds(0.5f);
            rabbit.SetTrigger("jump");
            yield return new WaitForSeconds(0.5f);
            
            startTime = Time.time;
            fromPos = rabbit.transform.position;
            toPos = path.steps[step].transform.position;
        }
        else
        {
            rabbit.gameObject.SetActive(false);
            
            path.steps[4].GetComponent<SpriteRenderer>().sprite = passed[4];
            
            SoundController.main.youDidIt.Play();
            if(recordResult)
            {
                PlayerPrefs.SetInt("unlock small "+LevelList.selectedLevel, 5);
                // Rewards come from a delayed coroutine started by name.
                StartCoroutine("RecordResult");
            }
            else
                complete.Disable();
            
            popup.SetActive(true);
            popup.GetComponent<Animator>().SetTrigger("show");
        }
    }
    
    IEnumerator RecordResult()
    {
        // Grants one gem and five stars half a second after completion.
        yield return new WaitForSeconds(0.5f);
        GemController.main.AddValue(1);
        StarController.main.AddValue(5);
    }

    void Update()
    {
        if(startTime != -1)
        {
            Vector3 tp = rabbit.transform.position;
            // Both axes ease over 0.5 seconds by elapsed fraction; 0.25 s in gives 0.5, the
            // midpoint.
            tp.x = Mathf.SmoothStep(fromPos.x, toPos.x, (Time.time-startTime)/0.5f);
            tp.y = Mathf.SmoothStep(fromPos.y, toPos.y, (Time.time-startTime)/0.5f);
            
            // After 0.5 s the rabbit snaps to the target, the move stops, the start step turns
            // passed and the current step turns active.
            if(Time.time-startTime > 0.5f)
            {
                tp.x = toPos.x;
                tp.y = toPos.y;
                startTime = -1;
                
                path.steps[stand].GetComponent<SpriteRenderer>().sprite = passed[stand];
                path.steps[step].GetComponent<SpriteRenderer>().sprite = active[step];
            }
            
            rabbit.transform.position = tp;
            // Starts on every frame of the move, so each ShowTap shows the tap hint at the rabbit
            // three seconds later.
            StartCoroutine("ShowTap");
        }
    }
    
    public void RabbitTouch()
    {
        tap.SetBool("visible", false);
        // Each step index opens one activity scene and hands it the selected level through that
        // scene's static field; any other value does nothing.
        switch(step)
        {
        case 0:
            FlashCardPlaceHolder.selected = LevelList.selectedLevel;
            StartCoroutine("LoadSceneAnimated", "Flashcard");
            break;
        case 1:
            ListeningPlaceHolder.selected = LevelList.selectedLevel;
            StartCoroutine("LoadSceneAnimated", "Listening");
            break;
        case 2:
            DrawPlaceHolder.selected = LevelList.selectedLevel;
            StartCoroutine("LoadSceneAnimated", "Writing");
            break;
        case 3:
            ReadingController.selected = LevelList.selectedLevel;
            StartCoroutine("LoadSceneAnimated", "Reading");
            break;
        case 4:
            ActivityList.selected = LevelList.selectedLevel;
            StartCoroutine("LoadSceneAnimated", "Activity");
            break;
        }
    }
    
    IEnumerator LoadSceneAnimated(string name)
    {
        // Plays the mask transition and sets the unmask flag, then loads the scene once the 0.5 s
        // animation has run.
        TransitionAnimator.main.GetComponent<Animator>().SetTrigger("mask");
        PlayerPrefs.SetInt("unmask", 1);
        yield return new WaitForSeconds(0.5f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(name);
    }
}
