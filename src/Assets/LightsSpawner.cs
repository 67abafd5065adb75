/*
 * Spawns light beams just outside the screen edge where the glass broke and fades every beam
 * between a day and a night color. Update flips day and night every daytimeDuration seconds and
 * blends over lightChangeDuration; Spawn aims each new beam and gives it the current color.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightsSpawner : MonoBehaviour {
	public static LightsSpawner instance;
	public GameObject lightPrefab;
	public Transform playerLeft, playerRight;
	public Color daylightColor, nightlightColor;
	public float daytimeDuration = 5; // time spend in the day and in the night
	public float lightChangeDuration = 1; // time spend fading from one color to another
	public float margin = 1;
	public float topYCorrection = 5;
	public float bottomYCorrection = -3.2f;

	List<SpriteRenderer> lights;
	Color currentLightColor;
	Color lastDestinationLightColor, destinationLightColor;
	bool daytime; // if true daytime false nighttime
	float lastLightChangeTime, nextLightChangeTime; // time of the last/next light change

	void Awake() {
		instance = this;
		lights = new List<SpriteRenderer>();
		daytime = true;
		// With the next change at time 0, the first Update flips to night at once, fading from
		// daylightColor.
		nextLightChangeTime = 0;
		destinationLightColor = daylightColor;
	}

	void Update() {
		if (Time.time > nextLightChangeTime) {
			daytime = !daytime;
			lastLightChangeTime = nextLightChangeTime;
			nextLightChangeTime = Time.time + daytimeDuration;
			lastDestinationLightColor = destinationLightColor;
			destinationLightColor = daytime ? daylightColor : nightlightColor;
		}
		if (currentLightColor != destinationLightColor) {
			// The blend factor grows from 0 to 1 over lightChangeDuration: with 1 second, half a
			// second after a flip the beams are halfway; at 1 the color equals the destination and
			// the loop stops until the next flip.
			currentLightColor = Color.Lerp(lastDestinationLightColor, destinationLightColor, Mathf.Min(1, (Time.time - lastLightChangeTime) / (lightChangeDuration)));
			foreach (var light in lights) {
				light.color = currentLightColor;
			}
		}
	}

	public void Spawn(Vector2 position) {
		Transform newLight = (Instantiate(lightPrefab) as GameObject).transform;
		newLight.parent = this.transform;
		newLight.position = new Vector2(position.x > 0 ? (GameCamera.right.x+0.5f) : (GameCamera.left.x-0.5f), position.y);
		float angle = 0.0f;
		// With both players set, 60% of beams get a random angle: right-side beams point left
		// around 180, left-side beams right around 0, up to 75 degrees either way, but only 10
		// upward at or above topYCorrection and 10 downward at or below bottomYCorrection.
		if (playerLeft != null && playerRight != null && UnityEngine.Random.value < 0.60f) {
			float angleMin = 0.0f, angleMax = 0.0f, topAngle = 75.0f, bottomAngle = 10.0f;
			if (newLight.position.x > 0) {
				angleMin = 180.0f + (newLight.position.y < topYCorrection ? -topAngle : -bottomAngle);
				angleMax = 180.0f + (newLight.position.y > bottomYCorrection ? topAngle : bottomAngle);
			}
			else {
				angleMin = newLight.position.y > bottomYCorrection ? -topAngle : -bottomAngle;
				angleMax = newLight.position.y < topYCorrection ? topAngle : bottomAngle;
			}
			angle = Random.Range(angleMin, angleMax);

		}
		else {
			// Otherwise the beam aims at the player on its own side, give or take about 15
			// degrees.
			Transform destinationPlayer = newLight.position.x < 0 ? playerLeft : playerRight;
			angle = Mathf.Atan2(destinationPlayer.position.y - position.y, destinationPlayer.position.x - position.x) * Mathf.Rad2Deg;
			angle += Random.Range(-15, 15);
		}
		newLight.rotation = Quaternion.Euler(0, 0, angle);
		newLight.localScale = new Vector3(newLight.localScale.x, UnityEngine.Random.Range(newLight.localScale.y, 3.5f), newLight.localScale.z);
		SpriteRenderer spriteRenderer = newLight.GetComponent<SpriteRenderer>();
		spriteRenderer.color = currentLightColor;
		lights.Add(spriteRenderer);
	}
}
