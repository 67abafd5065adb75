/*
 * When the ball enters this trigger, drops the ball, spawns a light at its position if a
 * LightsSpawner exists, shakes the camera with fading power and plays one of two breaking sounds.
 */
using UnityEngine;

public class GlassBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject.tag == "ball") {
			col.gameObject.GetComponent<BallBehaviour>().Drop();
			if (LightsSpawner.instance != null)
				LightsSpawner.instance.Spawn(col.gameObject.transform.position);
			ShakeControl.Shake(new SimpleShake(0.5f, 0.2f, true));
			Audio.instance.PlaySound("clean glass break " + UnityEngine.Random.Range(0,2), new Audio.SoundConfig(){where = col.transform.position});
		}
	}
}
