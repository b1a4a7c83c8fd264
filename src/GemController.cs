/*
 * Shows the gem count kept in PlayerPrefs on a TextMesh and exposes itself through main. AddValue
 * only saves the new total, so UpdateValue must follow it to refresh the text.
 */
using UnityEngine;

public class GemController : MonoBehaviour {

	public static GemController main;

	private TextMesh text;

	void Awake() {
		main = this;
	}

	// Use this for initialization
	void Start () {
		text = GetComponent<TextMesh>();
		text.text = PlayerPrefs.GetInt("gem").ToString();
	}
	
	public void AddValue(int amount) {
		int val = PlayerPrefs.GetInt("gem");
		PlayerPrefs.SetInt("gem", val + amount);
	}

	public void UpdateValue() {
		int val = PlayerPrefs.GetInt("gem");
		text.text = val.ToString();
	}
}
