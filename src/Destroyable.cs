/*
 * Destroys its own game object whenever the private Remove method is invoked.
 */
using UnityEngine;

public class Destroyable : MonoBehaviour {
	private void Remove() {
		Destroy(gameObject);
	}
}
