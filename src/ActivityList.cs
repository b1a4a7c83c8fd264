/*
 * Builds a letter-sorting activity: for the requested letter it picks three items from that
 * letter's block of six indices and three from other letters, shuffles them, and lays them out as
 * a grid of clones under this object. An item comes from the abc list when its index falls inside
 * it, otherwise from an asset bundle loaded asynchronously. Three seconds after layout a dotted
 * arc hint is drawn toward the basket and the items begin to wiggle: Wiggle picks new targets
 * every 0.1 seconds and Update eases each unfinished item toward its target. The static selected
 * must be set before Start unless test overrides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActivityList : MonoBehaviour {

    /// <summary>
    /// Default for req, read once in Start.
    /// </summary>
    public static int selected;
    /// <summary>
    /// Set in Awake to the last instance that ran it, for static access.
    /// </summary>
    public static ActivityList main;

    public TextMesh title;
    public List<GameObject> abc;
    public int cols;
    public Vector2 space;

    /// <summary>
    /// Letter index in use; letter req owns item indices req*6 to req*6+5.
    /// </summary>
    public int req;
    /// <summary>
    /// Any value other than -1 replaces selected as req.
    /// </summary>
    public int test;

    public TextMesh basketText;
    public List<GameObject> list;
	/// <summary>
	/// Built in Continue alongside list; holds the chosen indices so a repeat draw is rejected.
	/// </summary>
	public List<int> indexList;
    /// <summary>
    /// Marks which items belong to req; kept aligned with list through the shuffle, then copied
    /// onto each clone's ActivityDrag.
    /// </summary>
    private List<bool> valid;

    public List<GameObject> dots = new List<GameObject>();

    public GameObject dot;
    public GameObject arrow;
    public Transform hint;
    private bool showedHint;

    /// <summary>
    /// Per-item wiggle positions, filled in ShowWiggle in list order: oldPos is the home point,
    /// fromPos and toPos are the ends of the current 0.1 second ease.
    /// </summary>
    private List<Vector3> oldPos = new List<Vector3>();
    private List<Vector3> fromPos = new List<Vector3>();
    private List<Vector3> toPos = new List<Vector3>();

    /// <summary>
    /// Start of the current ease; while it is -1, Update moves nothing.
    /// </summary>
    public float fromTime = -1;
    /// <summary>
    /// Wiggle stops on its next pass once this is false.
    /// </summary>
    public bool wiggle = true;

    void Awake()
    {
        main = this;
    }

    IEnumerator AnimateHint()
    {
        // Reveals one dot every 0.3 seconds; after the arrow at index 9 it hides 1 to 9 and starts
        // over, so dot 0 stays visible throughout. Needs the ten entries ShowHint adds to dots.
        int dotIndex = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            dotIndex++;
            if (dotIndex >= 10)
            {
                for (int i = 1; i < 10; i++)
                    dots[i].SetActive(false);
                dotIndex = 0;
            }
            dots[dotIndex].SetActive(true);
        }
    }

    void ShowHint()
    {
        // Runs only once; begin stays at the origin if no unfinished valid item is found.
        if (!showedHint)
        {
            showedHint = true;

            Vector3 begin = Vector3.zero;
            Vector3 end = basketText.transform.position;
            for (int i = 0; i < list.Count; i++)
            {
                ActivityDrag actDrag = list[i].GetComponent<ActivityDrag>();
                if (!actDrag.finish && actDrag.valid)
                {
                    begin = actDrag.transform.position;
                    break;
                }
            }

            for (int i = 0; i < 10; i++)
            {
                GameObject dotClone;
                if (i < 9)
                    dotClone = Instantiate(dot);
                else
                    dotClone = Instantiate(arrow);

                dots.Add(dotClone);

                dotClone.name = i.ToString();
                Vector3 pos = dotClone.transform.position;
                // Point i sits i tenths of the way from begin to end, lifted by a parabola peaking
                // at i = 5: the lift is 0 at i = 0, 2.5 at i = 5 and 0.9 at i = 9, so the arrow
                // stops short of the basket.
                pos.x = begin.x + (end.x - begin.x)/10*i;
                pos.y = begin.y + (end.y - begin.y)/10*i + (-Mathf.Pow(i-5, 2)+25)*0.1f;
                pos.z = hint.position.z;
                dotClone.transform.position = pos;
                dotClone.transform.parent = hint;

                // Only dot 0 starts visible; AnimateHint reveals the rest.
                if (i > 0)
                    dotClone.SetActive(false);

                // Arrow Rotate
                if (i == 9)
                {
                    Vector3 angle = dotClone.transform.eulerAngles;
                    Vector3 topDot = dots[8].transform.position;
                    // Sets the arrow's z rotation from the offset between dot 8 and the basket
                    // point, converted from radians to degrees.
                    angle.z = Mathf.Atan2(end.x - topDot.x, topDot.y - end.y)/3.14159f*180;
                    dotClone.transform.eulerAngles = angle;
                }
            }
            
            StartCoroutine("AnimateHint");
        }
    }

    void Start()
    {
        req = selected;
        if (test != -1)
            req = test;
        // req 0 shows A and req 25 shows Z.
        string letter = ((char)('A'+req)).ToString();
        title.text = "Collect 3 letters " + letter;
        basketText.text = letter;
        // Continue waits on asset loads, so it runs as a coroutine.
        StartCoroutine("Continue");
    }

    IEnumerator Continue()
    {
        if (SoundController.main != null)
            SoundController.main.activityStart.Play();
        list = new List<GameObject>();
		indexList = new List<int>();
        valid = new List<bool>();

        // 3 valid
        for (int i = 0; i < 3; )
        {
            // Draws from req's block of six; for req 2 that is indices 12 to 17.
            int index = Random.Range(req*6, (req+1)*6);
            // The listed indices are redrawn until some other index comes up.
            while (index == 137 || (index >= 141 && index <= 143) || index == 148 || index == 149 || index == 155)
                index = Random.Range(req*6, (req+1)*6);
			// A repeated index is dropped without advancing i, so the loop ends only after three
			// distinct indices.
			if (!indexList.Contains(index))
            {
                if (index < abc.Count)
                    list.Add(abc[index]);
                else
                {
                    AssetBundles.AssetBundleLoadAssetOperation requestAsset =  AssetBundles.AssetBundleManager.LoadAssetAsync("activity/activity" + index, "Activity" + index, typeof(GameObject));
                    // A null request ends the coroutine with the list partly built, and nothing is
                    // laid out.
                    if (requestAsset == null)
                        yield break;
                    
                    // Waits for the bundle load to finish before reading the prefab.
                    yield return StartCoroutine(requestAsset);
                    
                    GameObject prefab = requestAsset.GetAsset<GameObject>();
                    list.Add(prefab);
                }
				indexList.Add(index);
		        valid.Add(true);
                i++;
            }
        }
        // 3 invalid
        for (int i = 0; i < 3; )
        {
            // Draws from indices 0 to 143, the blocks of the first 24 letters.
            int index = Random.Range(0, 24 * 6);
            while (index == 137 || (index >= 141 && index <= 143) || index == 148 || index == 149 || index == 155)
                index = Random.Range(0, 24 * 6);
            // Keeps only indices outside req's block, so these items do not belong in the basket.
            if (index < req*6 || index >= (req+1)*6)
            {
                // Indices below 24 are always allowed; others need their level's PlayerPrefs flag,
                // level being index / 6, set to 1, so index 40 checks level 6.
                if (index < 24 || PlayerPrefs.GetInt("Loaded Level " + index / 6) == 1)
				if (!indexList.Contains(index))
                {
                    if (index < abc.Count)
                        list.Add(abc[index]);
                    else
                    {
                        AssetBundles.AssetBundleLoadAssetOperation requestAsset =  AssetBundles.AssetBundleManager.LoadAssetAsync("activity/activity" + index, "Activity" + index, typeof(GameObject));
                        if (requestAsset == null)
                            yield break;
                        
                        yield return StartCoroutine(requestAsset);
                    
                        GameObject prefab = requestAsset.GetAsset<GameObject>();
                        list.Add(prefab);
                    }
                    indexList.Add(index);
		            valid.Add(false);
                    i++;
                }
            }
        }

        // Shuffle
        for (int i = 0; i < list.Count-1; i++)
        {
            // Each position swaps with a later one; the paired swap on valid keeps each item's
            // flag with it.
            int random = Random.Range(i+1, list.Count);
            GameObject temp = list[i];
            list[i] = list[random];
            list[random] = temp;
            bool tempValid = valid[i];
            valid[i] = valid[random];
            valid[random] = tempValid;
        }

        // Create
        for (int i = 0; i < list.Count; i++)
        {
            // Each prefab in list is replaced by its placed clone, so later code works on scene
            // objects.
            GameObject clone = Instantiate(list[i]);
            clone.transform.parent = transform;
            Vector3 pos = clone.transform.localPosition;
            // Fills rows left to right, then downward: with cols 3, item 4 lands in column 1 of
            // row 1.
            pos.x = space.x * (i%cols);
            pos.y = -space.y * Mathf.Floor(i/cols);
            clone.transform.localPosition = pos;
            clone.GetComponent<ActivityDrag>().valid = valid[i];
            list[i] = clone;
        }

        StartCoroutine("ShowWiggle");
    }

    IEnumerator Wiggle()
    {
        while (true)
        {
            if (!wiggle)
                break;
            fromTime = Time.time;
            for (int i = 0; i < list.Count; i++)
            {
                // Targets stay within 0.05 of home on each axis while the start is the item's
                // current spot, so the jitter never drifts away.
                toPos[i] = oldPos[i] + new Vector3(Random.value-0.5f, Random.value-0.5f, 0) * 0.1f;
                fromPos[i] = list[i].transform.position;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator ShowWiggle()
    {
        // Waits 3 seconds, then records each clone's current position as its home before the
        // wiggle starts.
        yield return new WaitForSeconds(3);
        ShowHint();
        for (int i = 0; i < list.Count; i++)
        {
            oldPos.Add(list[i].transform.position);
            fromPos.Add(list[i].transform.position);
            toPos.Add(list[i].transform.position);
        }
        wiggle = true;
        StartCoroutine("Wiggle");
    }

    void Update()
    {
        if (fromTime != -1)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (!list[i].GetComponent<ActivityDrag>().finish)
                {
                    Vector3 pos = list[i].transform.position;
                    // SmoothStep clamps its fraction, so 0.05 seconds after fromTime an item is
                    // halfway and from 0.1 seconds it rests at toPos. Finished items are left
                    // where they are.
                    pos.x = Mathf.SmoothStep(fromPos[i].x, toPos[i].x, (Time.time-fromTime)/0.1f);
                    pos.y = Mathf.SmoothStep(fromPos[i].y, toPos[i].y, (Time.time-fromTime)/0.1f);
                    list[i].transform.position = pos;
                }
            }
        }
    }

}
