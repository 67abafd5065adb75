/*
 * Bat-form airborne state: entering swaps to bat graphics with a transformation effect and leaving
 * swaps back, so the form matches this state. After a short grace period, jump presses flap,
 * pressing down drops into the jumping state, and touching ground returns to walking.
 */
using UnityEngine;

public class PlayerFlyingState : PlayerState {
	private float durationToStart = 0;

	public override void Initialize(PlayerBehaviour beh) {
		// call parento initialize funkcionalumo
		base.Initialize(beh);

		// swap forms
		this.behaviour.SwapForm();

		Audio.instance.PlaySound("transformation puff", new Audio.SoundConfig() { where = this.behaviour.transform.position });

		// default
		this.durationToStart = 0;

		Transform turningIntoBatGraphics = this.behaviour.transform.FindChild("turningIntoBat");

		// suzaidziam animacija
		turningIntoBatGraphics.GetComponent<Animator>().SetTrigger("animate");

		// pasukam random nuo 0 iki 360
		turningIntoBatGraphics.Rotate(0, 0, Random.Range(0, 360));
	}

	// ir atvirksciai
	public override void Finish() {
		this.behaviour.SwapForm();
	}

	public override void Update() {
		// Adds the fixed time step on every frame, so the 0.1 delay is counted in frames rather
		// than real seconds.
		this.durationToStart += Time.fixedDeltaTime;

		if (this.durationToStart > 0.1f) {
			float xSpeed = this.behaviour.inputController.GetXMoveSpeed();
			float ySpeed = this.behaviour.inputController.GetYMoveSpeed();

			this.UpdateAllowingToShootInBatForm();
			this.UpdateAllowingToDrop(xSpeed, ySpeed);
			this.UpdateHorizontalMovement(xSpeed);

			if (this.behaviour.inputController.GetJumpButtonDown()) {

				// Vertical velocity is zeroed first so each flap gives the same lift, 0.75 × 3450
				// = 2587.5 force, whether rising or falling.
				this.behaviour.rigidbody2D.velocity = Vector2.right * this.behaviour.rigidbody2D.velocity.x;

				// flap flap 75% of normal jump
				Vector2 dir = new Vector2(0, PlayerBehaviour.flyJumpMultiplier);

				this.behaviour.rigidbody2D.AddForce(dir * PlayerBehaviour.jumpPower);

				Audio.instance.PlaySound("wing flap", new Audio.SoundConfig() { where = this.behaviour.transform.position });
			}

			if (this.behaviour.groundIndicator.grounded) {
				this.behaviour.SetState(PlayerBehaviour.State.WALKING);
			}
		}
	}

	private void UpdateAllowingToDrop(float xSpeed, float ySpeed) {

		// A ySpeed of +1 (S or Down arrow) passes this test; it pushes the player down and
		// switches to jumping, and the Finish call swaps back to the normal form.
		if ((-ySpeed <= -1f) && !this.behaviour.groundIndicator.grounded) {
			this.behaviour.rigidbody2D.AddForce(-Vector2.up * PlayerBehaviour.dropForce);

			this.behaviour.SetState(PlayerBehaviour.State.JUMPING);
		}
	}
}
