/*
 * Drives one player: each frame it forwards update and collision events to the current
 * PlayerState, drains health while the player counts as inside light, and dies when health reaches
 * zero. State objects call SetState to switch between walking, jumping and flying, and the flying
 * state toggles the bat graphics through SwapForm. Light arrives from outside through
 * InsideLightNow, which only stamps a time that Update checks.
 */
using UnityEngine;

public class PlayerBehaviour : MonoBehaviour {
	public const float movingAcceleration = 10;
	public const float movingMaxSpeed = 14;
	public const float jumpPower = 3450;
	public const float handRotationMaxSpeed = 90;
	public const float dropForce = 250;
	// kiek jegos sokant skrendant
	public const float flyJumpMultiplier = 0.75f;
	public const float ballShootPower = 150f;

	/// <summary>
	/// Light expires 0.01 s after the last InsideLightNow call; a 60 fps frame lasts about 0.0167
	/// s, so light must be reported anew each frame to keep draining health.
	/// </summary>
	public const float timeDurationToLeaveLight = 0.01f;
	/// <summary>
	/// Health drops by deltaTime divided by this value, which is 100 HP per second: about 1.67 HP
	/// per frame at 60 fps, so a full 100 HP lasts one second of continuous light.
	/// </summary>
	public const float secondsToLoseOneHp = 0.01f;

	public Transform hpMeter;

	[HideInInspector] public PlayerInputController inputController;
	[HideInInspector] public OnGroundIndicator groundIndicator;
	[HideInInspector] public SidesIndicator leftSideIndicator;
	[HideInInspector] public SidesIndicator rightSideIndicator;
	[HideInInspector] public Animator bodyAnimator;
	[HideInInspector] public Animator batBodyAnimator;
	[HideInInspector] public Animator handsAnimator;
	[HideInInspector] public Animator handsBatFormAnimator;
	[HideInInspector] public HitTheBallIndicatorBehaviour ballHereIndicator;
	[HideInInspector] public HitTheBallIndicatorBehaviour batBallHereIndicator;
	[HideInInspector] public FaceBehaviour face;

	public int playerIndex; // pagal sita matom koks tai zaidejas

	public GameObject deathEffectsPrefab;
	public GameObject jumpEffectsPrefab;
	public GameObject hurtEffectPrefab;

	public enum State {
		WALKING,
		JUMPING,
		FLYING
	}

	public State state;
	public PlayerState playerState;

	private bool inLight = false;
	private bool death = false;
	private bool batForm = false;

	private float lastTimeWasInLight = 0;
	private float hp = 100;
	private Vector3 lastLightPosition = Vector3.zero;

	// rasti objektus
	private void Awake() {
		this.bodyAnimator = transform.FindChild("Body").GetComponent<Animator>();
		this.batBodyAnimator = transform.FindChild("BodyBatForm").GetComponent<Animator>();
		this.handsAnimator = transform.FindChild("Hands").GetComponent<Animator>();
		this.handsBatFormAnimator = transform.FindChild("HandsBatForm").GetComponent<Animator>();
		this.groundIndicator = GetComponentInChildren<OnGroundIndicator>();
		this.leftSideIndicator = transform.FindChild("LeftSideIndicator").GetComponent<SidesIndicator>();
		this.rightSideIndicator = transform.FindChild("RightSideIndicator").GetComponent<SidesIndicator>();
		this.ballHereIndicator = transform.FindChild("HitTheBallIndicator").GetComponent<HitTheBallIndicatorBehaviour>();
		this.batBallHereIndicator = transform.FindChild("HitTheBallIndicatorBatForm").GetComponent<HitTheBallIndicatorBehaviour>();
		this.face = GetComponentInChildren<FaceBehaviour>();

		// Built here from playerIndex, so the index must already hold its scene value when Awake
		// runs; index 0 or 1 also selects a keyboard mapping.
		this.inputController = new PlayerInputController(playerIndex);
		this.SetState(State.WALKING);
	}

	private void Update() {
		if (death) {
			return;
		}

		if (playerState != null) {
			playerState.Update();
		}

		if (Time.time > (this.lastTimeWasInLight + PlayerBehaviour.timeDurationToLeaveLight)) {
			this.inLight = false;
		}

		// jei esame sviesoje
		if (this.inLight) {
			this.hp -= Time.deltaTime / PlayerBehaviour.secondsToLoseOneHp;

			if (Random.value > 0.55f) {
				// groti
				Audio.instance.PlaySound("au" + Random.Range(0, 8), new Audio.SoundConfig() {
					where = transform.position,
					destroyDuplicated = true,
					randomizePitch = true,
					baseVolume = 1.1f
				});
			}

			// skleidziu kraujo lasa tam tikra sansa kas frame
			if (Random.value < 0.55f) {
				// Spawned at the last reported light point, not at the player, then offset by up
				// to 0.5 units and given a random angle.
				Transform newHurtEfftect = (Instantiate(this.hurtEffectPrefab, lastLightPosition, this.transform.rotation) as GameObject).transform;
				newHurtEfftect.position = newHurtEfftect.position.ToVector2() + Random.insideUnitCircle * 0.5f;
				newHurtEfftect.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));

				// sunegalo
				this.face.Hurt();
			}

			// Clamped at zero so the meter scale never goes negative when a frame overshoots, e.g.
			// hp of -0.7 gives 0.
			float proccentageLeft = Mathf.Max(0, this.hp / 100f);

			// pakeiciam hudo dydi, kiek realiai hp
			this.hpMeter.localScale = new Vector3(proccentageLeft, 1, 1);
			if (this.hp <= 0) {
				this.Die();
			}
		}

		// Animation speed is total velocity divided by 10, so running at the 14 max speed with no
		// vertical motion plays at 1.4 times normal.
		this.bodyAnimator.speed = this.rigidbody2D.velocity.magnitude / PlayerBehaviour.movingAcceleration;
	}

	// kai susiduria su kuo nors
	private void OnCollisionEnter2D(Collision2D col) {

		if (playerState != null) {
			playerState.OnCollisionEnter2D(col);
		}
	}

	private void OnCollisionExit2D(Collision2D col) {

		// jei turim playerio busena
		if (playerState != null) {
			playerState.OnCollisionExit2D(col);
		}
	}

	/// <summary>
	/// Finishes the old state first, so exit effects such as the flying form swap run before the
	/// new state is built and initialized.
	/// </summary>
	public void SetState(State newState) {
		// jei esam kurioj nors busenoj finish
		if (playerState != null) {
			playerState.Finish();
		}

		// sukuriam nauja playerio busena
		switch (newState) {
		case State.WALKING:
			playerState = new PlayerWalkingState();
			break;
		case State.JUMPING:
			playerState = new PlayerJumpingState();
			break;
		case State.FLYING:
			playerState = new PlayerFlyingState();
			break;
		}

		playerState.Initialize(this);
		// dabartine busena
		state = newState;
	}

	// BAT forma arba ne
	public void SwapForm() {
		// A plain toggle with no target value: it relies on being called in pairs, once when
		// flying starts and once when it ends, to keep normal and bat graphics in step.
		this.batForm = !this.batForm;
		this.batBodyAnimator.gameObject.SetActive(batForm);
		this.batBallHereIndicator.gameObject.SetActive(batForm);
		this.handsBatFormAnimator.gameObject.SetActive(batForm);

		this.bodyAnimator.gameObject.SetActive(!batForm);
		this.ballHereIndicator.gameObject.SetActive(!batForm);
		this.handsAnimator.gameObject.SetActive(!batForm);
	}

	public void InsideLightNow(Vector3 point) {
		this.inLight = true;
		this.lastTimeWasInLight = Time.time;
		this.lastLightPosition = point;
	}

	/// <summary>
	/// Stops background music, pushes each debris body outward with a random force of up to 1500,
	/// hides both body and hand forms and the face, plays sounds and a camera shake, then sets the
	/// death flag and schedules Restart by name in two seconds.
	/// </summary>
	private void Die() {

		GameObject.Find("Background").audio.Stop();

		Transform deathEffectsTransform = (Instantiate(this.deathEffectsPrefab, this.transform.position, this.transform.rotation) as GameObject).transform;
		foreach (Rigidbody2D deathEffectRigidbody in deathEffectsTransform.GetComponentsInChildren<Rigidbody2D>()) {
			deathEffectRigidbody.AddForce(Random.insideUnitCircle * 1500);
		}

		this.bodyAnimator.gameObject.SetActive(false);
		this.batBodyAnimator.gameObject.SetActive(false);
		this.handsAnimator.gameObject.SetActive(false);
		this.handsBatFormAnimator.gameObject.SetActive(false);

		this.face.StopScreaming();
		this.face.gameObject.SetActive(false);

		Audio.instance.PlaySound("scream" + Random.Range(0, 3), new Audio.SoundConfig() { where = this.transform.position });
		Audio.instance.PlaySound("Explosion0", new Audio.SoundConfig() { where = this.transform.position, baseVolume = 0.8f });
		ShakeControl.Shake(new SimpleShake(1, 0.75f, true));

		this.death = true;

		Invoke("Restart", 2f);
	}

	public void JumpParticles() {
		// Parented to the player so the effect follows it after spawning at the ground indicator.
		Transform jumpParticles = ((GameObject)Instantiate(jumpEffectsPrefab, groundIndicator.transform.position, new Quaternion())).transform;
		jumpParticles.parent = transform;
	}

	private void Restart() {
		Application.LoadLevel("gameplay");
	}
}
