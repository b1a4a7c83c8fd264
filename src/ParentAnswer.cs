/*
 * Option button that passes its answer index to whichever of the question and purchase popups is
 * set.
 */
using UnityEngine;

public class ParentAnswer : MonoBehaviour {

	public ParentButton question;
	public PurchasePopup purchase;
	public int answer;

	private void OnMouseUp() {
		if (question != null) {
			question.Answer(answer);
		}

		if (purchase != null) {
			purchase.Answer(answer);
		}
	}
}
