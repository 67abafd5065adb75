/*
 * Builds the game's title and gameplay levels in code, then runs frames and reports on them. Start
 * resets the host, names the layers, registers the two builders with Application.levels, makes the
 * shared prefab objects and loads the title level at once. Each builder runs inside Load, which
 * then wakes the new behaviours. The prefabs that Start stores in static fields are handed to the
 * behaviours the builders create. Step holds a key set over a number of frames, and Status finds
 * the players, ball and lights by name to format one line.
 */
using UnityEngine;
using System.Collections.Generic;

// The two levels the Unity scenes held, built in code (only what the scripts look up or are given), and the frames run.
public static class Levels {
	/// <summary>
	/// This is 96/9f ≈ 10.67 world units; the f keeps the division in float, since 96/9 in ints is
	/// 10. Gameplay centres the two Glass walls on ±10.67.
	/// </summary>
	const float screenHalfWidth = 6 * 16 / 9f; // the camera's orthographicSize times 1280 / 720

	/// <summary>
	/// Filled once by Start and handed out by the level builders, so Start must run before either
	/// level builds, or they pass null.
	/// </summary>
	static GameObject soundPrefab, lightPrefab, deathPrefab, jumpPrefab, hurtPrefab;

	// as the game starts: the project's layers, the prefabs, then the title level
	public static void Start() {
		// Reset comes first so that a repeated Start begins with no objects, frame 0, seed 1 and
		// no keys held.
		Application.Reset();
		LayerMask.names[0] = "Default";
		// These are the layer numbers the builders give: 8 the players, 9 the floor (the ground
		// indicator's mask 1 << 9), 10 the walls (the side indicators' mask 1 << 10).
		LayerMask.names[8] = "player";
		LayerMask.names[9] = "rocketBlockWalls";
		LayerMask.names[10] = "walls";
		// Load calls levels[name], so every name given to LoadLevel must be a key here, or it
		// throws KeyNotFoundException.
		Application.levels["title"] = Title;
		Application.levels["gameplay"] = Gameplay;

		// made outside a level, these are prefabs
		soundPrefab = new GameObject("sound");
		soundPrefab.AddComponent<AudioSource>();
		lightPrefab = new GameObject("Light");
		lightPrefab.AddComponent<SpriteRenderer>();
		lightPrefab.AddComponent<LightBehaviour>();
		deathPrefab = new GameObject("Death");
		for (int i = 0; i < 4; i++) {
			// Four 0.3-wide pieces at x -0.45, -0.15, 0.15 and 0.45 sit side by side from -0.6 to
			// 0.6, each with its own body.
			Box("Piece", i * 0.3f - 0.45f, 0, 0.3f, 0.3f, false, deathPrefab.transform).AddComponent<Rigidbody2D>().gravityScale = 3;
		}
		jumpPrefab = Particles("JumpParticles");
		hurtPrefab = Particles("Blood");

		// Outside a frame, LoadLevel loads at once, so the title objects exist and are awoken
		// before the first Step.
		Application.LoadLevel("title");
	}

	// holds the keys for that many frames
	public static void Step(int frames, params KeyCode[] keys) {
		// This replaces the held set, so keys left out are released. EndFrame copies the set each
		// frame, so GetKeyDown is true only in the first of these frames, and only if the key was
		// not held at the end of the previous Step.
		Input.keys = new HashSet<KeyCode>(keys);
		for (int i = 0; i < frames; i++) {
			Application.Frame();
		}
	}

	static void Title() {
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		new GameObject("Audio").AddComponent<Audio>().soundPrefab = soundPrefab;
		new GameObject("Title").AddComponent<GameplaySceneOnAnyKeyBehaviour>();
	}

	static void Gameplay() {
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		// 6 is the orthographicSize that screenHalfWidth assumes.
		camera.AddComponent<Camera>().orthographicSize = 6;
		camera.AddComponent<GameCamera>();
		camera.AddComponent<ShakeControl>();
		camera.AddComponent<TintControl>().startingColor = new Color(0, 0, 0, 1);

		AudioSource music = new GameObject("Background").AddComponent<AudioSource>();
		music.clip = new AudioClip();
		// The clip is named before Play, which prints the clip's name.
		music.clip.name = "music";
		music.loop = true;
		music.Play();

		Transform playerLeft = Player("PlayerLeft", -8, 0), playerRight = Player("PlayerRight", 8, 1);

		// The ball starts above the left player at x -8; bounciness 1 makes PushOut keep its whole
		// speed into the floor, reversed.
		GameObject ball = Box("Ball", -8, -1.5f, 0.5f, 0.5f, false, null);
		ball.tag = "ball";
		ball.GetComponent<Collider2D>().bounciness = 1;
		Rigidbody2D ballBody = ball.AddComponent<Rigidbody2D>();
		ballBody.mass = 0.1f;
		ballBody.gravityScale = 2;
		ball.AddComponent<BallBehaviour>();

		// The floor spans y -7 to -5, the surface the players stand on; layer 9 is the layer the
		// ground indicator tests.
		GameObject floor = Box("Floor", 0, -6, 40, 2, false, null);
		floor.tag = "floorWalls";
		floor.layer = 9;
		foreach (float x in new float[] { 0, -screenHalfWidth, screenHalfWidth }) {
			// x 0 gives the middle Wall and ±screenHalfWidth the two Glass walls. All three are 1
			// by 40 triggers, so the physics step never pushes bodies out of them, while
			// OverlapPoint on layer 10 still finds them.
			GameObject wall = Box(x == 0 ? "Wall" : "Glass", x, 0, 1, 40, true, null);
			wall.tag = "sideWalls";
			wall.layer = 10;
			if (x != 0) wall.AddComponent<GlassBehaviour>();
		}

		LightsSpawner lights = new GameObject("Lights").AddComponent<LightsSpawner>();
		lights.lightPrefab = lightPrefab;
		lights.playerLeft = playerLeft;
		lights.playerRight = playerRight;
		lights.daylightColor = new Color(1, 0.95f, 0.7f, 0.6f);
		lights.nightlightColor = new Color(0.5f, 0.6f, 1, 0.4f);

		for (int i = 0; i < 4; i++) {
			// % binds before +, so i = 0..3 gives MoveHint0, MoveHint1, ShootHint0 and ShootHint1,
			// with i % 2 as the player index.
			HowToKeyBehaviour hint = new GameObject((i < 2 ? "MoveHint" : "ShootHint") + i % 2).AddComponent<HowToKeyBehaviour>();
			hint.playerIndex = i % 2;
			hint.key = i < 2 ? HowToKeyBehaviour.EKey.MOVE : HowToKeyBehaviour.EKey.SHOOT;
			hint.gameObject.AddComponent<Animator>();
		}
	}

	static Transform Player(string name, float x, int index) {
		// A 1 by 2 box at y -4 spans y -5 to -3, so its bottom rests on the floor's top.
		GameObject player = Box(name, x, -4, 1, 2, false, null);
		player.layer = 8;
		Rigidbody2D body = player.AddComponent<Rigidbody2D>();
		body.mass = 5;
		body.gravityScale = 3;
		foreach (string part in new string[] { "Body", "BodyBatForm", "Hands", "HandsBatForm", "turningIntoBat" }) {
			Child(part, 0, 0, player).AddComponent<Animator>();
		}
		// At ±0.6, just past the body's half width of 0.5, each indicator tests layer 10, the
		// walls.
		Child("LeftSideIndicator", -0.6f, 0, player).AddComponent<SidesIndicator>().layerMask = 1 << 10;
		Child("RightSideIndicator", 0.6f, 0, player).AddComponent<SidesIndicator>().layerMask = 1 << 10;
		// Box places it at world (x, -3), 1 above the player's centre, before parenting; both
		// forms get the same 3 by 4 trigger.
		Box("HitTheBallIndicator", x, -3, 3, 4, true, player.transform).AddComponent<HitTheBallIndicatorBehaviour>();
		Box("HitTheBallIndicatorBatForm", x, -3, 3, 4, true, player.transform).AddComponent<HitTheBallIndicatorBehaviour>();
		// It sits 0.1 below the body's bottom edge at -1 and tests layer 9, the floor.
		Child("GroundIndicator", 0, -1.1f, player).AddComponent<OnGroundIndicator>().layerMask = 1 << 9;
		GameObject face = Child("Face", 0, 0.5f, player);
		face.AddComponent<SpriteRenderer>().sprite = new Sprite();
		FaceBehaviour faceBehaviour = face.AddComponent<FaceBehaviour>();
		faceBehaviour.normalFaceSprite = face.GetComponent<SpriteRenderer>().sprite;
		faceBehaviour.screamingFaceSprite = new Sprite();
		foreach (string part in new string[] { "BodyBatForm", "HandsBatForm", "HitTheBallIndicatorBatForm" }) {
			// FindChild looks these names up among the player's children. They start inactive, so
			// Wake skips their behaviours until they are activated.
			player.transform.FindChild(part).gameObject.SetActive(false);
		}

		// PlayerBehaviour is added after every child exists and before Wake runs at the end of the
		// level build.
		PlayerBehaviour behaviour = player.AddComponent<PlayerBehaviour>();
		behaviour.playerIndex = index;
		// The meter is left unparented; Status reads its x scale as the HP.
		behaviour.hpMeter = new GameObject("HpMeter" + index).transform;
		behaviour.deathEffectsPrefab = deathPrefab;
		behaviour.jumpEffectsPrefab = jumpPrefab;
		behaviour.hurtEffectPrefab = hurtPrefab;
		return player.transform;
	}

	static GameObject Child(string name, float x, float y, GameObject parent) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = new Vector3(x, y, 0);
		return child;
	}

	static GameObject Box(string name, float x, float y, float width, float height, bool trigger, Transform parent) {
		GameObject box = new GameObject(name);
		box.transform.position = new Vector3(x, y, 0);
		// Position is set in world space before the parent is given; the collider, with no offset,
		// is centred on it.
		box.transform.parent = parent;
		Collider2D collider = box.AddComponent<Collider2D>();
		collider.size = new Vector2(width, height);
		collider.isTrigger = trigger;
		return box;
	}

	static GameObject Particles(string name) {
		GameObject particles = new GameObject(name);
		particles.AddComponent<ParticleSystem>();
		// ParticleSystem.renderer is GetComponent<Renderer>, so adding this makes it non-null.
		particles.AddComponent<Renderer>();
		particles.AddComponent<ParticlesBehaviour>();
		return particles;
	}

	// time, level, each player's position, state and HP meter, the ball, the number of lights
	public static string Status() {
		// Time.time is frames × 0.02, so after 50 frames this prints t=1.00.
		string status = string.Format("t={0:0.00} {1}", Time.time, Application.loadedLevelName);
		foreach (string name in new string[] { "PlayerLeft", "PlayerRight" }) {
			GameObject player = GameObject.Find(name);
			// The players are absent on the title level, so their entries are skipped there.
			if (player == null) continue;
			PlayerBehaviour behaviour = player.GetComponent<PlayerBehaviour>();
			status += string.Format(" | {0} {1} {2} hp {3:0.00}", name, Show(player.transform.position), behaviour.state, behaviour.hpMeter.localScale.x);
		}
		GameObject ball = GameObject.Find("Ball");
		if (ball != null) status += " | ball " + Show(ball.transform.position) + " v " + Show(ball.GetComponent<Rigidbody2D>().velocity);
		GameObject lights = GameObject.Find("Lights");
		// Only LightBehaviour components under Lights are counted.
		if (lights != null) status += " | lights " + lights.transform.GetComponentsInChildren<LightBehaviour>().Length;
		return status;
	}

	static string Show(Vector2 v) {
		return string.Format("({0:0.00}, {1:0.00})", v.x, v.y);
	}
}
