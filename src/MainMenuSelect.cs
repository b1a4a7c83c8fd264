/*
 * Scene transition button that plays the lets go sound for adventure and the lets play sound
 * otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuSelect : SceneTransition {
	
	public bool isAdventure = false;
	public override void AfterMouseDown()
	{
		if (isAdventure) {
			SoundController.main.letsGo.Play();
		}
		else {
			SoundController.main.letsPlay.Play();
		}
	}
}
