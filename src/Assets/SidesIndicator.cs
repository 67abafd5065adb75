/*
 * Each physics step, records whether the point at this object overlaps a collider in layerMask
 * tagged "sideWalls".
 */
using UnityEngine;

public class SidesIndicator : MonoBehaviour {
	public LayerMask layerMask;

	private bool isBySide = false;

	// getteriai
	public bool sided {
		get { 
			return this.isBySide;
		}
	}

	private void Start() {
	}

	private void FixedUpdate() {
		Collider2D overlapPoint = Physics2D.OverlapPoint(transform.position, this.layerMask);

		if (overlapPoint == null) {
			this.isBySide = false;
		} else {
			this.isBySide = overlapPoint.gameObject.tag == "sideWalls";
		}
	}
}
