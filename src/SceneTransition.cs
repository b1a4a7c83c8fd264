/*
 * Turns a BoxCollider2D into a pressable button that shrinks to 80% of its starting width while
 * held. When released inside the collider, it shows a shop animator or loads a scene, either
 * directly or from an asset bundle. Presses are polled in Update when defaultEvent is off, or
 * taken from OnMouseDown/OnMouseUp when it is on. Both paths set didMouseDown and start the 0.2 s
 * scale tween that Update drives. MouseDownAction is the shared entry point, and Transition plays
 * a 0.25 s mask before calling DoTransition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using AssetBundles;

public class SceneTransition : MonoBehaviour {
	public string sceneName;
	protected Bounds bounds;
	protected Vector3 downPoint;
	public bool willStayAtCard = false;
    public Animator shop;
	public bool disableOnPopupShow = false;
	public string assetBundleName;
	public string levelName;
	public bool isFlashCard = false;
	public bool androidBackButton = false;
	bool didMouseDown = false;
	float fromScale;
	float toScale;
    /// <summary>
    /// A value of -1 means no scale tween is running.
    /// </summary>
    float fromTime = -1;
    float defaultScale;
    public bool dragCheck = false;
	public bool defaultEvent = false;
    static string[] exceptions = new string[0];


    void Start()
	{
        defaultScale = transform.localScale.x;
    }
    void Update()
    {
        if(fromTime != -1)
        {
            var scale = transform.localScale;
            // The progress fraction covers 0.2 s, so 0.1 s after the press the scale is halfway
            // between fromScale and toScale.
            scale.x = Mathf.SmoothStep(fromScale, toScale, (Time.time - fromTime) / 0.2f);
            // Once 0.2 s have passed, the tween stops and the scale snaps exactly to toScale.
            if(Time.time - fromTime > 0.2f) { fromTime = -1; scale.x = toScale; }
            scale.y = scale.x;
            transform.localScale = scale;
        }

		// String concatenation treats null as empty, so this is true only when both names are null
		// or empty and there is no shop; the tween above still runs.
		if (sceneName + assetBundleName == string.Empty && shop == null)
            return;
		if (disableOnPopupShow && Popup.main.visible)
			return;
		if (androidBackButton && Input.GetKeyDown (KeyCode.Escape))
			MouseDownAction ();

		// Bounds are re-read each frame, so they follow the object if it moves or scales.
		bounds = GetComponent<BoxCollider2D> ().bounds;

		if (!defaultEvent) {
			if (Input.GetMouseButtonDown (0)) {
				downPoint = Input.mousePosition;
				Vector3 mp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				// Setting z to the collider's depth makes Contains test only the screen x/y
				// position.
				mp.z = bounds.center.z;
				if (bounds.Contains (mp)) {
					didMouseDown = true;
                    fromTime = Time.time;
                    fromScale = transform.localScale.x; toScale = defaultScale * 0.8f;
                }
			}
			if (Input.GetMouseButtonUp (0)) {
				// With dragCheck on, a release 10 or more pixels from the press point counts as a
				// drag and triggers nothing.
				if ((!dragCheck) || ((Input.mousePosition - downPoint).magnitude < 10)) {
					Vector3 mp = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					mp.z = bounds.center.z;
					if (bounds.Contains (mp) && didMouseDown) {
						MouseDownAction ();
					}
				}
			}
            // Scale is restored on every release, even one outside the collider.
            if(Input.GetMouseButtonUp(0))
            {
                fromTime = Time.time;
                fromScale = transform.localScale.x; toScale = defaultScale;
                didMouseDown = false;
            }
		}
	}

	void OnMouseDown(){
		if (!defaultEvent)
			return;
		didMouseDown = true;
        fromTime = Time.time;
        fromScale = transform.localScale.x; toScale = defaultScale * 0.8f;
    }
	void OnMouseUp(){
		if (!defaultEvent)
			return;
		if(didMouseDown){
			MouseDownAction ();
		}
        fromTime = Time.time;
        fromScale = transform.localScale.x; toScale = defaultScale;
        didMouseDown = false;
	}

	public void MouseDownAction(){
		AfterMouseDown ();
		if (isFlashCard)
			SoundController.main.PlayInGameBgMusic ();
		
		if (shop != null)
			shop.SetBool ("show", true);
		else if (!isException ()) {
			StartCoroutine ("Transition");
		} else if (assetBundleName == null || assetBundleName == string.Empty) {
			SceneManager.LoadScene (sceneName);
		} else {
			StartCoroutine ("LoadAssetBundleLevel");
		}
	

    }

	IEnumerator Transition(){
		if(TransitionAnimator.main != null){
			TransitionAnimator.main.GetComponent<Animator> ().SetTrigger ("mask");
			yield return new WaitForSeconds (0.25f);
			// Records in PlayerPrefs that the mask was shown.
			PlayerPrefs.SetInt ("unmask", 1);
		}
		if (willStayAtCard) {
			PlayerPrefs.SetInt ("StayAtCard", 1);
		}
		DoTransition ();
	}


	public virtual void DoTransition(){
		// A null or empty bundle name loads sceneName from the build; otherwise levelName is
		// loaded from the bundle.
		if (assetBundleName == null || assetBundleName == string.Empty) {
			SceneManager.LoadScene (sceneName);
		} else {
			StartCoroutine ("LoadAssetBundleLevel");
		}
	}

	IEnumerator LoadAssetBundleLevel() {
		var request = AssetBundleManager.LoadLevelAsync (assetBundleName, levelName, false);
		if (request == null)
			yield break;
		yield return StartCoroutine (request);
		// If the finished request yields a null Current, the mask is undone and the PlayerPrefs
		// flag is cleared.
		if (request.Current == null) {
			if (TransitionAnimator.main != null)
				TransitionAnimator.main.GetComponent<Animator> ().SetTrigger ("unmask");
			PlayerPrefs.SetInt ("unmask", 0);
		}
	}

	bool isException(){
		for (int i = 0; i < exceptions.Length; i++) {
			if (sceneName == exceptions[i])
				return true;
		}
		return false;
	}
	/// <summary>
	/// Hook for subclasses, called before any action.
	/// </summary>
	public virtual void AfterMouseDown(){}
}
