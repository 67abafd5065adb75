/*
 * Shows the screaming face for a timed moment: Scream also shakes the camera and plays a random
 * sound, Hurt also enlarges the face 1.5 times.
 */
using UnityEngine;

public class FaceBehaviour : MonoBehaviour {
	public Sprite normalFaceSprite;
	public Sprite screamingFaceSprite;

	SpriteRenderer spriteRenderer;
	
	void Awake() {
		spriteRenderer = this.GetComponent<SpriteRenderer>();
	}

	public void Scream() {
		spriteRenderer.sprite = screamingFaceSprite;
		ShakeControl.Shake(new SimpleShake(0.15f, 0.1f, true));
		Audio.instance.PlaySound("bleh " + UnityEngine.Random.Range(0, 7), new Audio.SoundConfig(){where = this.transform.position});
		Invoke("StopScreaming", 0.5f);
	}

	public void Hurt() {
		spriteRenderer.sprite = screamingFaceSprite;
		spriteRenderer.transform.localScale = Vector3.one * 1.5f;
		// StopScreaming resets both sprite and scale, so a Hurt in the middle of a scream ends the
		// scream after 0.1 s.
		Invoke("StopScreaming", 0.1f);
	}

	public void StopScreaming() {
		spriteRenderer.sprite = normalFaceSprite;
		spriteRenderer.transform.localScale = Vector3.one;
	}
}
