/*
 * Shows the stored PlayerPrefs "star" count, read once in Start; AddValue adds to the stored
 * total, but the text is set only in Start.
 */
using UnityEngine;

public class StarController : MonoBehaviour {

	public static StarController main;

	private TextMesh text;

	void Awake() {
		main = this;
	}

	void Start () {
		text = GetComponent<TextMesh>();
		text.text = PlayerPrefs.GetInt("star").ToString();
	}

	public void AddValue(int amount) {
		int val = PlayerPrefs.GetInt("star");
		PlayerPrefs.SetInt("star", val + amount);
	}
}
