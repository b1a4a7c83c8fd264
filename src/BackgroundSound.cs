/*
 * Chooses the background track for the scene. The Reading scene mutes music; otherwise the flagged
 * track plays only when its source volume is under 0.1, so a track that is already audible is not
 * restarted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackgroundSound : MonoBehaviour {

	public bool isBigMap = false;
	public bool isInGame = false;

	void Start () {
		if (SoundController.main == null) {
			return;
		}
		
		if (SceneManager.GetActiveScene().name == "Reading") {
			SoundController.main.MuteBgMusic();
			return;
		}

		if (isBigMap && SoundController.main.bigMap.volume < 0.1f) {
			SoundController.main.PlayBigMapBgMusic();
		}
		if (isInGame && SoundController.main.inGame.volume < 0.1f) {
			SoundController.main.PlayInGameBgMusic();
		}
		if (!isBigMap && !isInGame && SoundController.main.smallMap.volume < 0.1f) {
			SoundController.main.PlaySmallMapBgMusic();
		}
	}
}
