/*
 * Tracks the ball currently inside this trigger so other code can read it through ball; the
 * reference is cleared only when that same ball leaves.
 */
using UnityEngine;

public class HitTheBallIndicatorBehaviour : MonoBehaviour {
	public LayerMask layerMask;

	private BallBehaviour catchedBall;

	public BallBehaviour ball { get { return catchedBall; } }

	void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject.tag == "ball") {
			catchedBall = col.gameObject.GetComponent<BallBehaviour>();
		}
	}
	
	void OnTriggerExit2D(Collider2D col) {
		if (catchedBall != null && col.gameObject == catchedBall.gameObject) {
			catchedBall = null;
		}
	}
}
