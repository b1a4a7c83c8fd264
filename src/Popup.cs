/*
 * Holds a static visible flag, reached through main, which other scripts set to false on scene
 * entry and exit.
 */
using UnityEngine;


public class Popup : MonoBehaviour
{
	public static Popup main = new Popup ();

	public bool visible;

	void Awake()
    {
		main = this;
	}

	void Start()
    {
		visible = false;
	}

	void Show()
    {
		visible = true;
	}

	void Hide()
    {
		visible = false;
	}
}
