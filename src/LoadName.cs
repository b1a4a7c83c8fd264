/*
 * Shows the saved player name, cutting names over 12 characters to the first 10 plus an ellipsis,
 * so 15 characters become 13.
 */
using UnityEngine;

public class LoadName : MonoBehaviour {

	void Start () {
		string name = PlayerPrefs.GetString("name");
		if (name.Length > 12) {
			name = name.Substring(0, 10) + "...";
		}
		GetComponent<TextMesh>().text = name;
	}
}
