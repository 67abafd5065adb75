/*
 * Airborne state for the normal form: after a short grace period it allows swings, fast-dropping
 * and air steering, a second jump press launches a full-power jump into flying, and landing
 * returns to walking.
 */
using UnityEngine;

public class PlayerJumpingState : PlayerState {
	
	private bool doubleJumped = false;
	private float durationToStart = 0;

	public override void Initialize(PlayerBehaviour beh) {
		base.Initialize(beh);
		this.durationToStart = 0;

		Audio.instance.PlaySound("wing flap", new Audio.SoundConfig() { where = this.behaviour.transform.position });
	}

	public override void Update() {
		this.durationToStart += Time.fixedDeltaTime;

		if (this.durationToStart > 0.1f) {
			float xSpeed = this.behaviour.inputController.GetXMoveSpeed();
			float ySpeed = this.behaviour.inputController.GetYMoveSpeed();


			this.UpdateAllowingToShoot();
			this.UpdateAllowingToDrop(xSpeed, ySpeed);

			this.UpdateHorizontalMovement(xSpeed);

			// A second press zeroes vertical velocity, applies the full 3450 jump force and
			// switches to the bat-form flying state.
			if (this.behaviour.inputController.GetJumpButtonDown()) {
                // cia double jumping
                this.behaviour.rigidbody2D.velocity = Vector2.right * this.behaviour.rigidbody2D.velocity.x;
                this.doubleJumped = true;

                Vector2 dir = new Vector2(0, 1);
                this.behaviour.rigidbody2D.AddForce(dir * PlayerBehaviour.jumpPower);
                this.behaviour.SetState(PlayerBehaviour.State.FLYING);
            } 

			if (this.behaviour.groundIndicator.grounded) {
				this.behaviour.SetState(PlayerBehaviour.State.WALKING);
			}
		}
	}

	private void UpdateAllowingToDrop(float xSpeed, float ySpeed) {
		// Unlike the flying state, dropping here only adds the 250 downward force and keeps the
		// current state.
		if ((-ySpeed <= -1f) && !this.behaviour.groundIndicator.grounded) {
			this.behaviour.rigidbody2D.AddForce(-Vector2.up * PlayerBehaviour.dropForce);
		}
	}
}
