/*
 * Reloads the gameplay scene when Space is held after more than two seconds of accumulated frame
 * time.
 */
using UnityEngine;

public class GameplaySceneOnAnyKeyBehaviour : MonoBehaviour {
	private float timer = 0f;

	private void Update() {
		// pridedame laika per praeita frame
		timer += Time.deltaTime;

		if (Input.GetKey(KeyCode.Space) && timer > 2f) {
			Application.LoadLevel("gameplay");
		}
	}
}
