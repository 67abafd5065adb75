using UnityEngine;

public class PlayerWalkingState : PlayerState {

	public override void Update() {
		float movementVector = this.behaviour.inputController.GetXMoveSpeed();
		float ySpeed = this.behaviour.inputController.GetYMoveSpeed();

		this.UpdateHorizontalMovement(movementVector);
		this.UpdateAllowingToJump(movementVector, ySpeed);
		this.UpdateAllowingToShoot();
	}
}
