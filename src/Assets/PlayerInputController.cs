/*
 * Reads one player's movement, swing and button input by name, letting fixed keyboard keys
 * override the Input Manager axes and buttons that share the "Player<index>" prefix.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInputController {
	/// <summary>
	/// Dead zone: axis values under 0.75 in magnitude become 0, so 0.6 reads as 0 while 0.8 and any
	/// keyboard ±1 pass unchanged.
	/// </summary>
	private const float sensitivityOver = 0.75f;

	private string playerPrefix;
	/// <summary>
	/// Keys are the full lookup names; axes use the name plus Left or Right, so LeftV has only a
	/// Right key (S or Down arrow) and the right-stick axes have none, falling straight through to
	/// Input.GetAxis.
	/// </summary>
	private Dictionary<string, KeyCode> alternativeKeyboardInputDictionary = new Dictionary<string, KeyCode>() {
		// Player 1 input
		{ "Player0LeftHLeft", KeyCode.A },
		{ "Player0LeftHRight", KeyCode.D },
		{ "Player0Jump", KeyCode.W },
		{ "Player0LeftVRight", KeyCode.S },
		{ "Player0ShootUp", KeyCode.H },
		{ "Player0ShootDown", KeyCode.G },

		// Player 2 input
		{ "Player1LeftHLeft", KeyCode.LeftArrow },
		{ "Player1LeftHRight", KeyCode.RightArrow },
		{ "Player1Jump", KeyCode.UpArrow },
		{ "Player1LeftVRight", KeyCode.DownArrow },
		{ "Player1ShootUp", KeyCode.O },
		{ "Player1ShootDown", KeyCode.P },
	};

	public PlayerInputController(int index) {
		this.playerPrefix = "Player" + index;
	}

	// custom input dalis kad galetume vaikstyt su strelem ir wsad
	public float GetXMoveSpeed() {
		return this.Sensitivise(this.GetAxis(this.playerPrefix + "LeftH"));
	}

	// custom input dalis kad galetume vaikstyt su strelem ir wsad
	public float GetYMoveSpeed() {
		return this.Sensitivise(this.GetAxis(this.playerPrefix + "LeftV"));
	}

	// xbox dalis input
	public float GetXSwingSpeed() {
		return this.Sensitivise(this.GetAxis(this.playerPrefix + "RightH"));
	}

	// xbox dalis input
	public float GetYSwingSpeed() {
		return this.Sensitivise(this.GetAxis(this.playerPrefix + "RightV"));
	}

	private float Sensitivise(float value) {
		if (Mathf.Abs(value) < PlayerInputController.sensitivityOver) {
			return 0;
		}

		return value;
	}

	// xbox dalis input - sokam
	public bool GetJumpButtonDown() {
		return this.GetButtonDown(this.playerPrefix + "Jump");
	}

	// xbox dalis input
	public bool GetShootUpButtonDown() {
		return this.GetButtonDown(this.playerPrefix + "ShootUp");
	}

	// xbox dalis input
	public bool GetShootDownButtonDown() {
		return this.GetButtonDown(this.playerPrefix + "ShootDown");
	}

	// xbox dalis input
	public bool GetJumpButton() {
		return this.GetButton(this.playerPrefix + "Jump");
	}

	private float GetAxis(string name) {
		// imam
		KeyCode left;
		KeyCode right;
		alternativeKeyboardInputDictionary.TryGetValue(name + "Left", out left);
		alternativeKeyboardInputDictionary.TryGetValue(name + "Right", out right);

		// Left is checked first, so holding both keys reads as -1.
		if (Input.GetKey(left)) {
			return -1;
		} else if (Input.GetKey(right)) {
			return +1;
		}

		return Input.GetAxis(name);
	}

	private bool GetButtonDown(string name) {
		KeyCode key;
		// A name without an entry leaves key at KeyCode's default value; if the mapped key was not
		// pressed this frame, the Input Manager button of the same name decides.
		alternativeKeyboardInputDictionary.TryGetValue(name, out key);

		if (Input.GetKeyDown(key)) {
			return true;
		}

		return Input.GetButtonDown(name);
	}

	private bool GetButton(string name) {
		KeyCode key;
		alternativeKeyboardInputDictionary.TryGetValue(name, out key);

		if (Input.GetKey(key)) {
			return true;
		}

		return Input.GetButton(name);
	}
}
