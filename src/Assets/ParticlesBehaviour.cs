/*
 * On start, moves this object's particle renderer, if any, to the foreground sorting layer at
 * order zero.
 */
using UnityEngine;

public class ParticlesBehaviour : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if (particleSystem != null && particleSystem.renderer != null) {
			particleSystem.renderer.sortingLayerName = "foreground";
			particleSystem.renderer.sortingOrder = 0;
		}
	}
}
