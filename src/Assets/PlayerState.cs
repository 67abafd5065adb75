/*
 * Base for the player's movement states: PlayerBehaviour calls Initialize, Update, the collision
 * hooks and Finish, and subclasses combine the shared helpers below, which read input through the
 * behaviour and write the rigidbody velocity directly.
 */
using UnityEngine;

public abstract class PlayerState {
	protected PlayerBehaviour behaviour;

	public virtual void Initialize(PlayerBehaviour behaviour) {
		this.behaviour = behaviour;
	}

	public virtual void Update() {
	}

	public virtual void OnCollisionEnter2D(Collision2D col) {
	}

	public virtual void OnCollisionExit2D(Collision2D col) {
	}

	public virtual void Finish() {
	}

	/// <summary>
	/// Pressing along the current motion adds 10 per call, against it or from rest adds half, and
	/// no input keeps 75% of speed; e.g. velocity 4 with input +1 becomes 14, with input -1 becomes
	/// -1, with none becomes 3, and from 0 with +1 becomes 5.
	/// </summary>
	protected void UpdateHorizontalMovement(float xSpeed, float multiplier = 1) {
	
		float xVelocity = this.behaviour.rigidbody2D.velocity.x;

		// normalizuojam x greiti
		xSpeed = xSpeed.Normalized(false);

		if (xSpeed != 0) {
			if (xVelocity * xSpeed > 0) { // ta pati kryptis
				xVelocity += xSpeed * PlayerBehaviour.movingAcceleration * multiplier;
			} else { // priesinga kryptis
				xVelocity += xSpeed * PlayerBehaviour.movingAcceleration * multiplier * 0.5f;
			}
		} else {
			// sutraukiam greiti kai nejudam
			xVelocity *= 0.75f;
		}

		// Clamped to ±14, then motion toward a side wall is cancelled; zero velocity takes the
		// left branch, which leaves it at 0 either way.
		xVelocity = Mathf.Clamp(xVelocity, -PlayerBehaviour.movingMaxSpeed, PlayerBehaviour.movingMaxSpeed);

		// patikrinam ar neatsitrenkem i siena
		if (xVelocity > 0 && this.behaviour.rightSideIndicator.sided) {
			xVelocity = 0;
		} else if (xVelocity <= 0 && this.behaviour.leftSideIndicator.sided) {
			xVelocity = 0;
		}

		this.behaviour.rigidbody2D.velocity = new Vector2(xVelocity, this.behaviour.rigidbody2D.velocity.y);
	}

	/// <summary>
	/// Returns early, with no swing, when ball and player lie on opposite sides of x = 0. Otherwise
	/// behind means the ball is nearer x = 0 than the player; the up button passes that flag to
	/// Shoot and the down button its inverse, and the swing sound and animation play even with no
	/// ball in reach.
	/// </summary>
	protected void UpdateAllowingToShoot() {
		BallBehaviour ball = this.behaviour.ballHereIndicator.ball;

		bool behind = false;

		if (ball != null) {

			// jei kamuolys kitoj puseje
			if ((ball.transform.position.x).Normalized(false) * (this.behaviour.transform.position.x).Normalized(false) < 0) {
				return;
			}

			behind = Mathf.Abs(ball.transform.position.x) < Mathf.Abs(this.behaviour.transform.position.x);
		}

		if (behaviour.inputController.GetShootUpButtonDown()) {

			if (ball != null) {
				ball.Shoot(behind);
				this.behaviour.face.Scream();
			}

			Audio.instance.PlaySound("swing" + Random.Range(0, 3), new Audio.SoundConfig() { randomizePitch = true, where = this.behaviour.transform.position  });
			this.behaviour.handsAnimator.SetTrigger("attackUp");
		} else if (behaviour.inputController.GetShootDownButtonDown()) {

			if (ball != null) {
				ball.Shoot(!behind);
				this.behaviour.face.Scream();
			}

			Audio.instance.PlaySound("swing" + Random.Range(0, 3), new Audio.SoundConfig() { randomizePitch = true, where = this.behaviour.transform.position });
			this.behaviour.handsAnimator.SetTrigger("attackDown");
		}
	}

	/// <summary>
	/// Same rules as UpdateAllowingToShoot, but reads the bat-form ball indicator and drives the
	/// bat-form hands animator.
	/// </summary>
	protected void UpdateAllowingToShootInBatForm() {
		BallBehaviour ball = this.behaviour.batBallHereIndicator.ball;

		// behind
		bool behind = false;

		if (ball != null) {

			// jei kamuolys kitoj puseje
			if ((ball.transform.position.x).Normalized(false) * (this.behaviour.transform.position.x).Normalized(false) < 0) {
				return;
			}

			behind = Mathf.Abs(ball.transform.position.x) < Mathf.Abs(this.behaviour.transform.position.x);
		}

		if (behaviour.inputController.GetShootUpButtonDown()) {
			if (ball != null) {
				ball.Shoot(behind);
				this.behaviour.face.Scream();
			}

			Audio.instance.PlaySound("swing" + Random.Range(0, 3), new Audio.SoundConfig() { randomizePitch = true, where = this.behaviour.transform.position });
			this.behaviour.handsBatFormAnimator.SetTrigger("attackUp");
		} else if (behaviour.inputController.GetShootDownButtonDown()) {
			if (ball != null) {
				ball.Shoot(!behind);
				this.behaviour.face.Scream();
			}

			Audio.instance.PlaySound("swing" + Random.Range(0, 3), new Audio.SoundConfig() { randomizePitch = true, where = this.behaviour.transform.position });
			this.behaviour.handsBatFormAnimator.SetTrigger("attackDown");
		}
	}

	protected void UpdateAllowingToJump(float xSpeed, float ySpeed) {

		// Applies the 3450 upward force, switches to jumping, then spawns particles; the calling
		// state still runs the rest of its own Update after the switch.
		if (behaviour.inputController.GetJumpButtonDown()) {
			Vector2 dir = new Vector2(0, 1);

			this.behaviour.rigidbody2D.AddForce(dir * PlayerBehaviour.jumpPower);

			this.behaviour.SetState(PlayerBehaviour.State.JUMPING);

			this.behaviour.JumpParticles();
		}
	}
}
