/*
 * Plays the attached particle system along with the listening-correct sound when the private
 * PlayParticle is invoked.
 */
using UnityEngine;

public class ParticleControl : MonoBehaviour {

	private ParticleSystem particle;

	void Start () {
		particle = GetComponent<ParticleSystem>();
	}

	private void PlayParticle() {
		particle.Play();
		SoundController.main.listeningCorrect.Play();
	}
}
