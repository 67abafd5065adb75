/*
 * Each physics step checks the collider at this object's position in layerMask; grounded is true
 * only when that collider's object is tagged floorWalls.
 */
using UnityEngine;

public class OnGroundIndicator : MonoBehaviour {
	public LayerMask layerMask;
	bool isOnGround = false;

	public bool grounded { get { return isOnGround; } }
	
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		Collider2D collider = Physics2D.OverlapPoint(this.transform.position, layerMask);
		if (collider == null) {
			isOnGround = false;
		}
		else {
			isOnGround = collider.gameObject.tag == "floorWalls";
		}
	}
}
