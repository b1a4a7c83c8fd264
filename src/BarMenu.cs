using UnityEngine;
using UnityEngine.SceneManagement;

public class BarMenu : MonoBehaviour {

	public GameObject backButton;
	public GameObject everythingElse;

	void Start () {
		//if BarMenu is loaded on main-menu scene, then turn off Back Button and move other buttons between edges
		if(SceneManager.GetActiveScene().name == "Main Menu")	{
			backButton.SetActive(false);

			// With Back hidden, the remaining buttons take a fixed local offset of half a unit
			// left.
			everythingElse.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
		}
	}
}
