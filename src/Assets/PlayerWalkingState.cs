/*
 * Ground state: each frame steers, may start a jump, then still handles swings in the same call.
 */
using UnityEngine;

public class PlayerWalkingState : PlayerState {

	public override void Update() {
		float xSpeed = this.behaviour.inputController.GetXMoveSpeed();
		float ySpeed = this.behaviour.inputController.GetYMoveSpeed();

		this.UpdateHorizontalMovement(xSpeed);
		this.UpdateAllowingToJump(xSpeed, ySpeed);
		this.UpdateAllowingToShoot();
	}
}
