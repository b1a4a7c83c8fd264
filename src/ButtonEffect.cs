/*
 * Gives a button a press effect, scaling it to 80% of its starting x scale on press and back on
 * release, eased over 0.2 seconds in Update. Presses come from collider mouse events when
 * useDefaultEvent is set, and otherwise from polling the mouse against the BoxCollider2D bounds.
 */
using UnityEngine;

public class ButtonEffect : MonoBehaviour {

	public bool useDefaultEvent = false;
	private float fromScale;
	private float toScale;
	private float defaultScale;
	private Bounds bounds;

	/// <summary>
	/// -1 means no animation is running; any other value is the time the current ease started.
	/// </summary>
	private float fromTime = -1;

	// Use this for initialization
	void Start () {
		defaultScale = transform.localScale.x;
	}

	private void OnMouseDown() {
		if (useDefaultEvent) {
			fromTime = Time.time;
			fromScale = transform.localScale.x;
			toScale = defaultScale * 0.8f;
		}
	}

	private void OnMouseUp() {
		if (useDefaultEvent) {
			fromTime = Time.time;
			fromScale = transform.localScale.x;
			toScale = defaultScale;
		}
	}
	
	void Update () {
		if (fromTime != -1) {
			Vector3 s = transform.localScale;
			s.x = Mathf.SmoothStep(fromScale, toScale, (Time.time - fromTime) / 0.2f);

			if (Time.time - fromTime > 0.2f) {
				fromTime = -1;
				s.x = toScale;
			}
			s.y = s.x;

			transform.localScale = s;
		}

		if (useDefaultEvent) {
			return;
		}

		if (Input.GetMouseButtonDown(0)) {
			bounds = GetComponent<BoxCollider2D>().bounds;
			Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Matching z makes Contains test only the 2D position against the bounds.
			pos.z = bounds.center.z;
			
			if (bounds.Contains(pos)) {
				fromTime = Time.time;
				fromScale = transform.localScale.x;
				toScale = defaultScale * 0.8f;
			}
		}

		if (Input.GetMouseButtonUp(0)) {
			fromTime = Time.time;
			fromScale = transform.localScale.x;
			toScale = defaultScale;
		}
	}
}
