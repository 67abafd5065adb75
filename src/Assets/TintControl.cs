/*
 * Draws a full-screen single-colour overlay through OnGUI and fades it toward a target colour;
 * static calls reach the one instance stored in Awake, which starts a fade from startingColor to
 * transparent over tintDuration seconds.
 */
using UnityEngine;

public class TintControl : MonoBehaviour {

	private static TintControl instance;

	private Texture2D tintTexture;
	private GUIStyle tintStyle;
	private Rect tintRect;
	private Color tintColor;
	private Color destColor;
	private Color deltaColor;

	private System.Action onFadeFinish;

	public Color startingColor = new Color(0, 0, 0, 0);
	public int GUIDepth = -1000;
	public float tintDuration = 1.75f;

	private void Awake() {
		instance = this;

		tintTexture = new Texture2D(1, 1);
		this.tintTexture.filterMode = FilterMode.Point;

		// We need to construct style
		tintStyle = new GUIStyle();
		tintStyle.normal.background = tintTexture;

		// Padded 10 pixels past every edge; the size is taken once here, so later screen resizes
		// are not followed.
		tintRect = new Rect(-10, -10, Screen.width + 20, Screen.height + 20);

		tintColor = destColor = startingColor;
		deltaColor = new Color(0, 0, 0, 0);
		onFadeFinish = null;

		// nustatom color
		SetColor(tintColor);
		StartFade(new Color(0, 0, 0, 0), tintDuration);
	}

	private void Update() {
		if (this.tintColor != this.destColor) {
			// skaiciuojam is tintcolor minus destcolor
			Color deltaColor = this.tintColor - this.destColor;


			// The local deltaColor is the remaining gap and this.deltaColor the rate per second;
			// once the gap is under one frame's step it snaps, e.g. fading alpha 1 to 0 over 1.75
			// s moves about 0.0095 per frame at 60 fps. The callback then runs once, because
			// tintColor now equals destColor.
			if (Mathf.Abs(deltaColor.r) + Mathf.Abs(deltaColor.g) + Mathf.Abs(deltaColor.b) + Mathf.Abs(deltaColor.a)
                < Time.deltaTime * (Mathf.Abs(this.deltaColor.r) + Mathf.Abs(this.deltaColor.g) + Mathf.Abs(this.deltaColor.b) + Mathf.Abs(this.deltaColor.a))) {
				SetColor(destColor);


				if (this.onFadeFinish != null) {
					this.onFadeFinish();
				}
			} else { // Fade towards destination
				SetColor(this.tintColor + this.deltaColor * Time.deltaTime);
			}
		}
	}

	private void OnGUI() {
		// A fully transparent tint is not drawn at all.
		if (this.tintColor.a > 0) {
			GUI.depth = this.GUIDepth;
			GUI.Label(this.tintRect, this.tintTexture, this.tintStyle);
    }
	}

	public static void SetColor(Color c) {
		instance.tintColor = c;

		instance.tintTexture.SetPixel(0, 0, c);

		instance.tintTexture.Apply();
	}

	public static void StartFade(Color targetColor, float duration) {
		StartFade(instance.tintColor, targetColor, duration, null);
	}

	public static void StartFade(Color baseColor, Color targetColor, float duration) {
		StartFade(baseColor, targetColor, duration, null);
	}

	public static void StartFade(Color targetColor, float duration, System.Action onFadeFinish) {
		StartFade(instance.tintColor, targetColor, duration, onFadeFinish);
	}

	/// <summary>
	/// StartFade + callback
	/// </summary>
	public static void StartFade(Color baseColor, Color targetColor, float duration, System.Action onFadeFinish) {

		SetColor(baseColor);


		instance.destColor = targetColor;
		// Rate per second; Update multiplies it by deltaTime, so the fade takes about duration
		// seconds from baseColor.
		instance.deltaColor = (targetColor - baseColor) / duration;

		instance.onFadeFinish = onFadeFinish;
    }
}
