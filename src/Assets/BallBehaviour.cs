/*
 * Drives the game ball: damps excess speed, redirects it when shot, and after a drop flings it off
 * its side and replaces it with a clone served upward from that side's player. A disabled collider
 * marks a dropped ball, which Shoot ignores and the clone re-enables.
 */
using UnityEngine;

public class BallBehaviour : MonoBehaviour {
	public float slowDownOver = 30.0f;
	public float servePower = 75.0f;
	public float minimumMagnitude = 15.0f;
	public float shootSpeedMultiplier = 1.2f;

	void Awake() {
	}
	
	void FixedUpdate() {
		// Above slowDownOver each physics step removes 20% of the speed: at 40 with the default 30
		// it goes to 32, then 25.6, where damping stops.
		if (rigidbody2D.velocity.magnitude > slowDownOver) {
			rigidbody2D.velocity *= 0.80f;
		}
	}

	public void Shoot(bool down = false) {
		// if the ball is not catchable its not really the real ball
		if (!this.collider2D.enabled) {
			return;
		}

		float magnitude = rigidbody2D.velocity.magnitude;
		rigidbody2D.velocity = new Vector2(0,0);
		// Heads toward the other half (x = -2 gives dx = 1) at a random slope of 1 to 2, upward
		// unless down is set.
		float dx = this.transform.position.x < 0.0f ? 1 : -1;
		float dy = (!down ? 1 : -1) * UnityEngine.Random.Range(1.0f, 2.0f);
		// A ball at 10 leaves at 11, which the check below raises to 15 with the defaults.
		rigidbody2D.velocity = new Vector2(dx,dy).normalized * magnitude * 1.1f;
		if (rigidbody2D.velocity.magnitude < minimumMagnitude) { // for some reason this is needed
			rigidbody2D.velocity = rigidbody2D.velocity.normalized * minimumMagnitude;
		}

		Audio.instance.PlaySound("ballHit" + UnityEngine.Random.Range(0, 3), new Audio.SoundConfig(){where = this.transform.position});
	}

	public void Drop() {
		this.collider2D.enabled = false;
		rigidbody2D.velocity = Vector2.right * this.transform.position.x.Normalized(true)*25;
		Invoke("Respawn", 1.0f);
	}
	
	void Respawn() {
		PlayerBehaviour leftPlayer = GameObject.Find("PlayerLeft").GetComponent<PlayerBehaviour>();
		PlayerBehaviour rightPlayer = GameObject.Find("PlayerRight").GetComponent<PlayerBehaviour>();
		Vector3 destination = this.transform.position.x > 0 ? rightPlayer.transform.position : leftPlayer.transform.position;
		Transform newBall = (Instantiate(this.gameObject, destination, new Quaternion()) as GameObject).transform;
		newBall.collider2D.enabled = true;
		newBall.rigidbody2D.AddForce(Vector2.up * servePower);

		Audio.instance.PlaySound("ball serve", new Audio.SoundConfig(){where = this.transform.position});

		Destroy(this.gameObject);
	}
	
	void OnCollisionEnter2D(Collision2D col) {
		if (LayerMask.LayerToName(col.collider.gameObject.layer) == "rocketBlockWalls") {
			Audio.instance.PlaySound("ball hit floor", new Audio.SoundConfig(){where = this.transform.position, baseVolume = 0.75f});
			ShakeControl.Shake(new SimpleShake(0.02f, 0.02f, false));
		}
	}
}
