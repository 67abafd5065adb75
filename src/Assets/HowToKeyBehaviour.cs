/*
 * Shows a control hint for one player and plays its hide animation the first time that player
 * presses shoot or moves. Pressed keys are remembered per player in a static dictionary shared by
 * all hints.
 */
using UnityEngine;
using System.Collections.Generic;

public class HowToKeyBehaviour : MonoBehaviour {
	public enum EKey {
		SHOOT,
		MOVE
	}

	public int playerIndex = 0;
	public EKey key = EKey.MOVE;
	
	private bool activated = false;
	private PlayerInputController inputController;

	/// <summary>
	/// Only keys 0 and 1 exist, so playerIndex must be 0 or 1.
	/// </summary>
	static Dictionary<int, List<EKey>> alreadyPressedDict;

	void Awake() {
		if (alreadyPressedDict == null) {
			alreadyPressedDict = new Dictionary<int, List<EKey>>();
			alreadyPressedDict[0] = new List<EKey>();
			alreadyPressedDict[1] = new List<EKey>();
		}

		// A hint whose key this player already pressed removes itself, and the static dictionary
		// keeps that across scene loads.
		if (alreadyPressedDict[playerIndex].Contains(key)) {
			Destroy(this.gameObject); // so we can have checkpoints, restarts, etc...
		}

		inputController = new PlayerInputController(playerIndex);
	}

	void Update() {
		if (!activated) {
			if (key == EKey.SHOOT && (inputController.GetShootDownButtonDown() || inputController.GetShootUpButtonDown())) {
				activated = true;
				this.GetComponent<Animator>().SetTrigger("hide");
				alreadyPressedDict[playerIndex].Add(key);
			}
			if (key == EKey.MOVE && (inputController.GetXMoveSpeed() != 0 || inputController.GetYMoveSpeed() != 0)) {
				activated = true;
				this.GetComponent<Animator>().SetTrigger("hide");
				alreadyPressedDict[playerIndex].Add(key);
			}
		}
	}
}
