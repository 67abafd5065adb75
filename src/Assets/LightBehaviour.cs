using UnityEngine;

public class LightBehaviour : MonoBehaviour {
	void FixedUpdate() {
		// Checks a 100-unit line along the light's local right axis every physics step, once per
		// player rigidbody hit.
		RaycastHit2D[] hits = Physics2D.LinecastAll(this.transform.position, this.transform.position + this.transform.right * 100);
		foreach (var hit in hits) {
			if (hit.rigidbody != null && LayerMask.LayerToName(hit.transform.gameObject.layer) == "player") {
				PlayerBehaviour player = hit.transform.GetComponent<PlayerBehaviour>();
				if (player != null) {
					player.InsideLightNow(hit.point);
				}
			}
		}
	}
}
