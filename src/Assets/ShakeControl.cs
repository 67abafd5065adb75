/*
 * Sums every active camera shake into this object's position and roll each frame, dropping shakes
 * once they report ended; static Shake calls reach the one instance stored in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShakeControl : MonoBehaviour {

	private static ShakeControl instance;

	private List<CameraShake> shakes;
	private Vector2 positionOffsetSum;
	private float angleOffsetSum;


	private void Awake() {
		instance = this;

		this.shakes = new List<CameraShake>();
	}

	private void Update() {
		this.positionOffsetSum = new Vector2(0, 0);

		this.angleOffsetSum = 0;

		// Runs backwards so RemoveAt does not skip the next shake.
		for (int i = this.shakes.Count - 1; i >= 0; i--) {

			CameraShake shake = this.shakes[i];


			if (shake.HasEnded()) {

				// pasalina
				this.shakes.RemoveAt(i);
			} else {
				shake.UpdateShake();

				this.positionOffsetSum += shake.positionOffset;
				this.angleOffsetSum += shake.angleOffset;
			}
		}

		// Offsets are rebuilt from zero and assigned, not added, so the transform returns to rest
		// when no shakes remain.
		this.transform.localPosition = this.positionOffsetSum;
		this.transform.localRotation = Quaternion.Euler(0, 0, this.angleOffsetSum);
	}

	public static void Shake(CameraShake newShake) {
		ShakeControl.Shake(newShake, false, false);
	}

	public static void Shake(CameraShake newShake, bool removeType) {
		ShakeControl.Shake(newShake, removeType, false);
	}

	/// <summary>
	/// removeAll clears every queued shake; otherwise removeType drops those of the new shake's
	/// exact runtime type before it is added.
	/// </summary>
	public static void Shake(CameraShake newShake, bool removeType, bool removeAll) {
		if (removeAll) {
			ShakeControl.instance.shakes.Clear();
		} else if (removeType) {

			for (int i = ShakeControl.instance.shakes.Count - 1; i >= 0; i--) {

				if (ShakeControl.instance.shakes[i].GetType() == newShake.GetType()) {

					ShakeControl.instance.shakes.RemoveAt(i);
				}
			}
		}

		ShakeControl.instance.shakes.Add(newShake);
    }
}
