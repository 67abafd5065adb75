/*
 * Camera shake effects that each hold an offset and a remaining duration. Every UpdateShake call
 * subtracts Time.deltaTime from duration and sets new offsets; HasEnded reports true once duration
 * reaches zero.
 */
using UnityEngine;

public class CameraShake {
	public float angleOffset = 0;
	public float scaleOffset = 0;
	public Vector2 positionOffset = new Vector2(0,0);

	public float duration = 0;

	public virtual void UpdateShake() {}

	public bool HasEnded() { return duration <= 0; }
}

public class SimpleShake : CameraShake {
	private float power = 0;
	private float powerOffset = 0;
	private bool decreasingPower = false;

	public SimpleShake(float power, float duration, bool decreasingPower) {
		this.power = power;
		this.duration = duration;
		this.decreasingPower = decreasingPower;
		// When decreasingPower is set, power falls linearly to zero over the duration: power 0.5
		// over 0.2 s loses 2.5 per second, so it is 0.25 halfway.
		powerOffset = power / duration;
	}

	public override void UpdateShake() {
		duration -= Time.deltaTime;
		if (decreasingPower) this.power -= powerOffset * Time.deltaTime;
		positionOffset = UnityEngine.Random.insideUnitCircle * this.power;
	}
}

public class RotationShake : CameraShake {
	private float power = 0;
	private float powerOffset = 0;
	private bool decreasingPower = false;
	
	public RotationShake(float power, float duration, bool decreasingPower) {
		this.power = power;
		this.duration = duration;
		this.decreasingPower = decreasingPower;
		powerOffset = power / duration;
	}
	
	public override void UpdateShake() {
		duration -= Time.deltaTime;
		if (decreasingPower) this.power -= powerOffset * Time.deltaTime;
		// The angle stays within half the power either way: power 10 gives -5 to 5.
		angleOffset = UnityEngine.Random.Range(-this.power/2, this.power/2);
	}
}

public class DirectionShake : CameraShake {
	private Vector2 offsetTo;
	private Vector2 offsetFrom;
	private float durationTo;
	private bool reached = false;

	public DirectionShake(Vector2 destination, float durationTo, float durationFrom) {
		this.durationTo = durationTo;
		this.duration = durationTo + durationFrom;
		// Per-second rates: destination (1, 0) with 0.1 s out and 0.4 s back moves 10 units per
		// second out, then 2.5 back, returning to about zero.
		offsetTo = destination / durationTo;
		offsetFrom = -destination / durationFrom;
	}

	public override void UpdateShake() {
		duration -= Time.deltaTime;
		if (!reached) {
			positionOffset += offsetTo * Time.deltaTime;
			durationTo -= Time.deltaTime;
			if (durationTo <= 0) reached = true;
		}
		else {
			positionOffset += offsetFrom * Time.deltaTime;
		}
	}
}
