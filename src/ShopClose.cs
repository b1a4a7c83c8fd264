/*
 * Close button for a shop, popup or side panel. The sprite swaps while pressed. On release or
 * Escape, it clears Popup.main.visible, then hides the side panel, destroys the popup, or closes
 * the shop and deactivates the popup.
 */
using UnityEngine;
using System.Collections;

public class ShopClose : MonoBehaviour {
    public Sprite close, closeDown;
	public Animator shop;
	public GameObject popup;
	public bool destroy;
	public SidePanel sidePanel;

	SpriteRenderer render;

	// Use this for initialization
	void Start () {
		render = GetComponent<SpriteRenderer> ();
	}

	void OnMouseDown(){
		render.sprite = closeDown;
	}
	void OnMouseUp(){
		Popup.main.visible = false;
        render.sprite = close;
		if (sidePanel != null)
		{
			sidePanel.Hide();
		} 
		else if (destroy) {
			Destroy (popup);
		} else{
			if(shop != null)
				shop.SetBool ("show", false);
			if (popup != null) {
				popup.SetActive (false);
				// Clears Popup.main.visible again after 0.5 s.
				StartCoroutine ("DelayPopupVisible");
			}

		}
	}

	IEnumerator DelayPopupVisible(){
		yield return new WaitForSeconds (0.5f);
		Popup.main.visible = false;
	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape))
			OnMouseUp ();
	}
}
