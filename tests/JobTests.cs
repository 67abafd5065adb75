/*
 * Drives the game through the stub engine to check each job, frame by frame, from outside. Every
 * test gets a fresh instance, which points the console at a private writer and restarts the title
 * level. Tests then step frames with keys held, or set Input.keys and Input.axes directly, and
 * inspect scene objects found by name. Played sounds show up as "sound <name>" lines from the stub
 * AudioSource, so sound checks search the captured text. Console output, the scene and input are
 * static and shared, so parallel test runs are switched off.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each job of shared/jobs.md, each started from the title level as the program starts.
public class JobTests {
	/// <summary>
	/// Holds every line written since this test began and is never cleared, so a Contains check
	/// passes for any earlier sound, not just the last frame's.
	/// </summary>
	StringWriter output = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so the console redirect and the title start
	/// happen once per test, before its body.
	/// </summary>
	public JobTests() {
		Console.SetOut(output);
		Levels.Start();
	}

	static void Run(int frames, params KeyCode[] keys) {
		Levels.Step(frames, keys);
	}

	/// <summary>
	/// 110 idle frames pass the title's wait that Job01 checks. Space is held for one frame, and
	/// one more idle frame follows before any lookup.
	/// </summary>
	static void ToGameplay() {
		Run(110);
		Run(1, KeyCode.Space);
		Run(1);
	}

	/// <summary>
	/// GameObject.Find returns null when no active scene object has that name, so this throws a
	/// NullReferenceException rather than returning null.
	/// </summary>
	static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	static List<string> Triggers(string player, string part) {
		return Find<Transform>(player).FindChild(part).GetComponent<Animator>().triggers;
	}

	/// <summary>
	/// The stub returns the player first, then its children depth-first in list order, and skips
	/// every inactive subtree, so the expected arrays depend on child order.
	/// </summary>
	static string[] ActiveParts(string player) {
		return Find<Transform>(player).GetComponentsInChildren<Animator>().Select(a => a.gameObject.name).ToArray();
	}

	[Fact]
	public void Job01_SpaceStartsTheMatchOnlyAfterTwoSeconds() {
		// Space on frame 51 is ignored. Space on frame 112, after 50 + 1 + 60 earlier frames,
		// loads gameplay.
		Run(50);
		Run(1, KeyCode.Space);
		Assert.Equal("title", Application.loadedLevelName);
		Run(60);
		Run(1, KeyCode.Space);
		Assert.Equal("gameplay", Application.loadedLevelName);
	}

	[Fact]
	public void Job02_EachPlayerHasKeysAndJoystickAxesAndButtons() {
		ToGameplay();
		PlayerInputController p0 = new PlayerInputController(0), p1 = new PlayerInputController(1);
		// Set without running a frame, so these read the held set directly. Player 0 answers to
		// A/D, W, H and G, and player 1 to the arrows, O and P.
		Input.keys = new HashSet<KeyCode> { KeyCode.A, KeyCode.W, KeyCode.S, KeyCode.H, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.P };
		Assert.Equal(new object[] { -1f, 1f, true, true, false }, new object[] { p0.GetXMoveSpeed(), p0.GetYMoveSpeed(), p0.GetJumpButtonDown(), p0.GetShootUpButtonDown(), p0.GetShootDownButtonDown() });
		Assert.Equal(new object[] { 1f, 0f, true, false, true }, new object[] { p1.GetXMoveSpeed(), p1.GetYMoveSpeed(), p1.GetJumpButtonDown(), p1.GetShootUpButtonDown(), p1.GetShootDownButtonDown() });
		Input.keys = new HashSet<KeyCode> { KeyCode.D, KeyCode.G, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.O };
		Assert.Equal(new object[] { 1f, true, -1f, 1f, true }, new object[] { p0.GetXMoveSpeed(), p0.GetShootDownButtonDown(), p1.GetXMoveSpeed(), p1.GetYMoveSpeed(), p1.GetShootUpButtonDown() });
		// After a frame with W held, the press is no longer new, so only the held form stays true.
		Run(1, KeyCode.W);
		Assert.Equal(new object[] { false, true }, new object[] { p0.GetJumpButtonDown(), p0.GetJumpButton() });
		// Clearing keys leaves only the axes. Player 0's stick at 0.7 reads as 0, player 1's at
		// -0.9 comes through unchanged, and the Player1Jump axis at 1 counts as a press.
		Input.keys.Clear();
		Input.axes["Player0LeftH"] = 0.7f;
		Input.axes["Player1LeftH"] = -0.9f;
		Input.axes["Player1Jump"] = 1;
		Assert.Equal(new object[] { 0f, -0.9f, true, false }, new object[] { p0.GetXMoveSpeed(), p1.GetXMoveSpeed(), p1.GetJumpButtonDown(), p0.GetJumpButton() });
	}

	[Fact]
	public void Job03_WalkingAcceleratesToFourteenDecaysAndStopsAtTheMiddleWall() {
		ToGameplay();
		Rigidbody2D body = Find<Rigidbody2D>("PlayerLeft");
		// Two frames of D already give the top speed of 14. Forty more carry the player into the
		// middle wall, where it stops between -1.5 and -0.5. Three frames of A and one released
		// frame leave -10.5.
		Run(2, KeyCode.D);
		Assert.Equal(14, body.velocity.x);
		Run(40, KeyCode.D);
		Assert.Equal(0, body.velocity.x);
		Assert.InRange(body.transform.position.x, -1.5f, -0.5f);
		Run(3, KeyCode.A);
		Run(1);
		Assert.Equal(-10.5f, body.velocity.x);
	}

	[Fact]
	public void Job04_JumpDoubleJumpIntoBatFormFlapDropAndLand() {
		ToGameplay();
		PlayerBehaviour player = Find<PlayerBehaviour>("PlayerLeft");
		// A jump from the ground plays the flap sound and leaves a JumpParticles child. A second W
		// ten frames later turns the player into a bat.
		Run(1, KeyCode.W);
		Assert.Equal(PlayerBehaviour.State.JUMPING, player.state);
		Assert.Contains("sound wing flap", output.ToString());
		Assert.NotNull(player.transform.FindChild("JumpParticles"));
		Run(10);
		Run(1, KeyCode.W);
		Assert.Equal(PlayerBehaviour.State.FLYING, player.state);
		Assert.Equal(new[] { "BodyBatForm", "HandsBatForm", "turningIntoBat" }, ActiveParts("PlayerLeft"));
		Assert.Contains("sound transformation puff", output.ToString());
		Assert.Equal(new[] { "animate" }, Triggers("PlayerLeft", "turningIntoBat"));
		Run(10);
		// One flap in bat form and five frames must end higher than before it.
		float height = player.transform.position.y;
		Run(1, KeyCode.W);
		Run(5);
		Assert.True(player.transform.position.y > height);
		// S leaves bat form mid-air, back to JUMPING with the normal Body and Hands. A hundred
		// idle frames are enough to land and walk.
		Run(1, KeyCode.S);
		Assert.Equal(PlayerBehaviour.State.JUMPING, player.state);
		Assert.Equal(new[] { "Body", "Hands", "turningIntoBat" }, ActiveParts("PlayerLeft"));
		Run(100);
		Assert.Equal(PlayerBehaviour.State.WALKING, player.state);
	}

	[Fact]
	public void Job05_HittingTheBallSendsItToTheOtherSideWithAScream() {
		ToGameplay();
		FaceBehaviour face = Find<Transform>("PlayerLeft").GetComponentInChildren<FaceBehaviour>();
		// another player passing through the reach leaves the ball in it
		Transform other = Find<Transform>("PlayerRight");
		other.position = new Vector3(-8, -4, 0);
		Run(1);
		other.position = new Vector3(8, -4, 0);
		Run(1);
		Run(1, KeyCode.H);
		Vector2 velocity = Find<Rigidbody2D>("Ball").velocity;
		// An up swing (H) at the ball sends it up and to the right, toward player Right's side, at
		// 15 or more.
		Assert.True(velocity.x > 0 && velocity.y > 0 && velocity.magnitude >= 15);
		Assert.Equal(new[] { "attackUp" }, Triggers("PlayerLeft", "Hands"));
		Assert.Contains("sound ballHit", output.ToString());
		Assert.Contains("sound bleh", output.ToString());
		Assert.Same(face.screamingFaceSprite, face.GetComponent<SpriteRenderer>().sprite);
		// 25 frames later the scream has passed and the normal face is back.
		Run(25);
		Assert.Same(face.normalFaceSprite, face.GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void Job05_ABallBehindThePlayerGoesTheOtherWayAndOneOnTheOtherSideIsNotHit() {
		ToGameplay();
		Transform player = Find<Transform>("PlayerLeft");
		Rigidbody2D ball = Find<Rigidbody2D>("Ball");
		// At x = -9 the ball is behind the player, so the same up swing sends it right but
		// downward.
		player.position = new Vector3(-9, -4, 0);
		Run(1, KeyCode.H);
		Assert.True(ball.velocity.x > 0 && ball.velocity.y < 0);
		// The ball at x = 0.3 is past the middle. A down swing (G) there leaves its x velocity as
		// it was, and Hands still holds only the earlier attackUp.
		player.position = new Vector3(-1, -4, 0);
		ball.transform.position = new Vector3(0.3f, -3, 0);
		Run(1);
		Vector2 velocity = ball.velocity;
		Run(1, KeyCode.G);
		Assert.Equal(velocity.x, ball.velocity.x);
		Assert.Equal(new[] { "attackUp" }, Triggers("PlayerLeft", "Hands"));
	}

	[Fact]
	public void Job06_AFastBallIsSlowedAndTheFloorSoundsAndShakes() {
		ToGameplay();
		Rigidbody2D ball = Find<Rigidbody2D>("Ball");
		// A ball falling at 40 is cut to between 32 and 33 within one frame.
		ball.velocity = new Vector2(0, -40);
		Run(1);
		Assert.InRange(ball.velocity.magnitude, 32, 33);
		// Up to 20 frames are stepped, stopping once the floor sound appears. By then the ball
		// must be rising and the camera displaced by a shake.
		for (int i = 0; i < 20 && !output.ToString().Contains("sound ball hit floor"); i++) Run(1);
		Assert.True(ball.velocity.y > 0);
		Assert.NotEqual(Vector3.zero, Camera.main.transform.localPosition);
	}

	[Fact]
	public void Job07_TheBallBreaksTheFarGlassAndANewOneIsServedASecondLater() {
		ToGameplay();
		GameObject ball = GameObject.Find("Ball");
		Run(1, KeyCode.H);
		// Up to 300 frames are stepped, stopping when the ball's collider turns off, which is
		// taken as the glass breaking.
		for (int i = 0; i < 300 && ball.GetComponent<Collider2D>().enabled; i++) Run(1);
		Assert.True(ball.GetComponent<Rigidbody2D>().velocity.x >= 25);
		Assert.Contains("sound clean glass break", output.ToString());
		Assert.NotNull(GameObject.Find("Light"));
		Run(51);
		// Assert.True with == is used because the stub's operator makes a destroyed object equal
		// null, while Assert.Null would only compare the reference.
		Assert.True(ball == null);
		// After 52 frames the old ball is gone and a new one has been served at x = 8, moving up
		// with its collider on.
		Rigidbody2D newBall = Find<Rigidbody2D>("Ball");
		Assert.Equal(8, newBall.transform.position.x);
		Assert.True(newBall.velocity.y > 0 && newBall.collider2D.enabled);
		Assert.Contains("sound ball serve", output.ToString());
	}

	[Fact]
	public void Job08_ALightAppearsAtTheEdgeAimedAndTurnsWithDayAndNight() {
		ToGameplay();
		LightsSpawner spawner = Find<LightsSpawner>("Lights");
		spawner.Spawn(new Vector2(9, 1));
		Transform light = Find<Transform>("Light");
		// A light spawned at (9, 1) sits half a unit past the right screen edge, at the spawn's
		// height.
		Assert.Equal(new Vector2(GameCamera.right.x + 0.5f, 1), (Vector2)light.position);
		// atan2(-5, -1) is about -101 degrees. The angle passes if it is within 15 degrees of that
		// or anywhere from 105 to 255.
		float aimed = Mathf.Atan2(-5, -1) * Mathf.Rad2Deg, angle = light.rotation.z;
		Assert.True(angle >= 105 && angle <= 255 || Mathf.Abs(angle - aimed) <= 15);
		Assert.InRange(light.localScale.y, 1, 3.5f);
		SpriteRenderer sprite = light.GetComponent<SpriteRenderer>();
		Assert.Equal(spawner.nightlightColor, sprite.color);
		// After 250 frames the colour has left night but not reached day, and 50 more frames reach
		// daylight exactly.
		Run(250);
		Assert.NotEqual(spawner.daylightColor, sprite.color);
		Run(50);
		Assert.Equal(spawner.daylightColor, sprite.color);
	}

	[Fact]
	public void Job09_ALightBurnsAPlayerToDeathAndTheMatchRestarts() {
		ToGameplay();
		Find<LightsSpawner>("Lights").Spawn(new Vector2(9, -4));
		// At 185 degrees the light points left along the floor at PlayerRight's height.
		Find<Transform>("Light").rotation = Quaternion.Euler(0, 0, 185);
		PlayerBehaviour player = Find<PlayerBehaviour>("PlayerRight");
		Run(10);
		// Ten frames in the beam leave player Right with 0.7 to 0.85 of the meter, while player
		// Left stays full.
		Assert.InRange(player.hpMeter.localScale.x, 0.7f, 0.85f);
		Assert.Contains("sound au", output.ToString());
		Assert.NotNull(GameObject.Find("Blood"));
		Assert.Equal(1, Find<PlayerBehaviour>("PlayerLeft").hpMeter.localScale.x);
		// 55 frames in, player Right is dead: the meter is empty, the music has stopped, only the
		// bat-turning part is active, and pieces fly with an explosion sound.
		Run(45);
		Assert.Equal(0, player.hpMeter.localScale.x);
		Assert.False(Find<AudioSource>("Background").isPlaying);
		Assert.Equal(new[] { "turningIntoBat" }, ActiveParts("PlayerRight"));
		Assert.NotNull(GameObject.Find("Piece"));
		Assert.Contains("sound Explosion0", output.ToString());
		// After 100 more frames the level has restarted: the old player equals null and a new
		// PlayerRight has a full meter.
		Run(100);
		Assert.True(player == null);
		Assert.Equal(1, Find<PlayerBehaviour>("PlayerRight").hpMeter.localScale.x);
	}

	[Fact]
	public void Job10_ShakesAddUpAndEndAndRemoveTheirTypeOrAll() {
		ToGameplay();
		Transform camera = Camera.main.transform;
		// A sideways shake of 1 keeps the camera's local x near 1 five frames in, and a 10-degree
		// rotation shake tilts it.
		ShakeControl.Shake(new DirectionShake(new Vector2(1, 0), 0.1f, 0.1f), false, true);
		ShakeControl.Shake(new RotationShake(10, 1, false));
		Run(5);
		Assert.InRange(camera.localPosition.x, 0.95f, 1.05f);
		Assert.InRange(Mathf.Abs(camera.localRotation.z), 0.001f, 5);
		// Per the test's name, these later shakes stop their own type or all shakes, so rotation
		// and then position return to exactly zero.
		ShakeControl.Shake(new RotationShake(0, 1, false), true);
		Run(1);
		Assert.Equal(0, camera.localRotation.z);
		ShakeControl.Shake(new SimpleShake(0, 1, false), false, true);
		Run(1);
		Assert.Equal(Vector3.zero, camera.localPosition);
	}

	[Fact]
	public void Job11_TheTintFadesFromBlackAndFadesOnRequest() {
		ToGameplay();
		// Exactly one tint texture is drawn right after the load, almost fully opaque. After 90
		// frames nothing is drawn.
		Texture2D tint = GUI.drawn.Single();
		Assert.InRange(tint.GetPixel(0, 0).a, 0.98f, 0.99f);
		Run(90);
		Assert.Empty(GUI.drawn);
		bool done = false;
		// A half-second fade to red has not finished after 20 frames but has after 30, and its
		// callback sets done.
		TintControl.StartFade(new Color(1, 0, 0, 1), 0.5f, () => done = true);
		Run(20);
		Assert.False(done);
		Run(10);
		Assert.True(done);
		Assert.Equal(new Color(1, 0, 0, 1), tint.GetPixel(0, 0));
		// A fade from opaque blue to clear over 0.2 seconds leaves blue near 0.9 after one frame.
		TintControl.StartFade(new Color(0, 0, 1, 1), new Color(0, 0, 0, 0), 0.2f);
		Run(1);
		Assert.InRange(tint.GetPixel(0, 0).b, 0.89f, 0.91f);
	}

	[Fact]
	public void Job12_SoundsPlayByNameAndAreRemovedWhenOver() {
		ToGameplay();
		Audio.Sound swing = Audio.instance.PlaySound("swing0", new Audio.SoundConfig() { where = new Vector2(5, 0) });
		Assert.Contains("sound swing0", output.ToString());
		// Pan is the x position divided by the screen width and by 3: 5 / width / 3.
		Assert.Equal(5 / GameCamera.width / 3, swing.source.pan, 4);
		// Eleven frames later the sound is over and its source is destroyed, so the stub's ==
		// makes it equal null.
		Run(11);
		Assert.True(swing.source == null);
		// With destroyDuplicated a second au0 is refused and returns null. With
		// volumeDownIfDuplicated a second au1 plays at 0.75 volume.
		Audio.SoundConfig once = new Audio.SoundConfig() { destroyDuplicated = true }, quieter = new Audio.SoundConfig() { volumeDownIfDuplicated = true };
		Assert.NotNull(Audio.instance.PlaySound("au0", once));
		Assert.Null(Audio.instance.PlaySound("au0", once));
		Audio.instance.PlaySound("au1", quieter);
		Assert.Equal(0.75f, Audio.instance.PlaySound("au1", quieter).source.volume);
		// An unknown name returns null and writes a not-found line to the console.
		Assert.Null(Audio.instance.PlaySound("nope"));
		Assert.Contains("Audio: nope wasnt found.", output.ToString());
	}

	[Fact]
	public void Job13_HintsHideOnTheFirstMoveAndShotAndStayGoneAfterARestart() {
		// The static press record lives across test instances, so it is reset by reflection to
		// make this test see both hints unpressed.
		typeof(HowToKeyBehaviour).GetField("alreadyPressedDict", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		ToGameplay();
		Run(1, KeyCode.D);
		Assert.Equal(new[] { "hide" }, Find<Animator>("MoveHint0").triggers);
		Assert.Empty(Find<Animator>("ShootHint0").triggers);
		Run(1, KeyCode.H);
		Assert.Equal(new[] { "hide" }, Find<Animator>("ShootHint0").triggers);
		// After a reload, player 0's hints are gone, having been pressed, while player 1's hint
		// exists with no triggers.
		Application.LoadLevel("gameplay");
		Run(1);
		Assert.Null(GameObject.Find("MoveHint0"));
		Assert.Null(GameObject.Find("ShootHint0"));
		Assert.Empty(Find<Animator>("MoveHint1").triggers);
	}

	[Fact]
	public void Job14_ScreenEdgesComeFromTheCamera() {
		ToGameplay();
		// The expected edges fit a view 12 units tall at 16:9: x from -6·16/9 to 6·16/9.
		Assert.Equal(-6 * 16 / 9f, GameCamera.left.x, 4);
		Assert.Equal(6 * 16 / 9f, GameCamera.right.x, 4);
		Assert.Equal(12 * 16 / 9f, GameCamera.width, 4);
		Assert.Equal(12, GameCamera.height, 4);
	}

	[Fact]
	public void Job15_ParticlesAreDrawnInFront() {
		ToGameplay();
		Run(1, KeyCode.W);
		Run(1);
		// After a jump and one more frame, the jump particles must render on the foreground
		// sorting layer.
		Assert.Equal("foreground", Find<Transform>("PlayerLeft").FindChild("JumpParticles").GetComponent<Renderer>().sortingLayerName);
	}
}
