using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton audio player that loads every clip under Resources/Audio and survives scene loads
/// together with the sounds it spawns.
/// </summary>
public class Audio : MonoBehaviour {
	public class SoundConfig {
		public Vector2? where;
		public bool destroyDuplicated = false;
		public bool volumeDownIfDuplicated = false;
		public bool randomizePitch = false;
		public float baseVolume = 1.0f;
		public bool loop = false;
		
		public SoundConfig() {}
	};
	
	public class Sound {
		public AudioSource source;
		public float destroyTime;
	};

	public static Audio instance;
	public GameObject soundPrefab;
	AudioListener listener;

	Dictionary<string, AudioClip> audioClips;
	List<Sound> sounds;

	void Awake() {
		// The last Audio to run Awake becomes the instance other scripts call.
		instance = this;
		DontDestroyOnLoad(gameObject);

		listener = Camera.main.GetComponent<AudioListener>();
		if (listener == null) {
			Debug.LogError("Audio: where's the listener? set it.");
		}

		audioClips = new Dictionary<string, AudioClip>();
		sounds = new List<Sound>();
	}

	void Start() {
		// preload audio files
		AudioClip[] clips = Resources.LoadAll<AudioClip>("Audio/");
		// and put in a dictionary so we can reference them
		foreach (AudioClip clip in clips) {
			// Dictionary.Add throws on a repeated key, so two clips with the same name under
			// Audio/ stop the preload.
			audioClips.Add(clip.name, clip);
		}
	}

	void Update() {
		Sound sound;
		// i only advances when nothing was removed, because RemoveAt shifts the next sound into
		// slot i.
		for(int i = 0; i < sounds.Count;) {
			sound = sounds[i];
			// Real time ignores Time.timeScale, so sounds expire on schedule even while the game
			// is slowed or paused.
			if (Time.realtimeSinceStartup > sound.destroyTime) {
				Destroy(sound.source.gameObject);
				sounds.RemoveAt(i);
			}
			else
				i++;
		}
	}

	public Sound PlaySound(string what, SoundConfig config = null) {
		AudioClip clip;
		if (audioClips.TryGetValue(what, out clip)) {
			return CreateSound(clip, config==null ? new SoundConfig() : config);
		}
		else {
			Debug.LogWarning("Audio: " + what + " wasnt found.");
			return null;
		}
	}

	Sound CreateSound(AudioClip clip, SoundConfig config) {
		// do we want to destroy duplicated clips?
		if (config.destroyDuplicated) {
			foreach (var existingSound in sounds) {
				// Returns null, the same as PlaySound does for a missing clip.
				if (existingSound.source.clip == clip) return null; // then exit, judt dont play the one that could be destroyed
			}
		}

		// create the soruce of the sound
		Vector2 where = config.where.HasValue ? config.where.Value : new Vector2(0,0);
		Transform soundObject = (Instantiate(soundPrefab, where, new Quaternion()) as GameObject).transform;
		soundObject.gameObject.name = "sound " + clip.name;
		soundObject.parent = this.transform; // so we can choose what type of sounds do we destroy
		DontDestroyOnLoad(soundObject.gameObject);
		
		// sound settings
		soundObject.audio.clip = clip;
		// Example: where.x = 4 on a 16-unit-wide screen gives 4 / 16 / 3 ≈ 0.08 pan.
		soundObject.audio.pan = (where.x / (GameCamera.right.x - GameCamera.left.x)) / 3.0f;
		// do we want to decrease the volume depending in the number of instances of the same sound that are playing in this moment?
		if (config.volumeDownIfDuplicated) {
			int counter = 0;
			foreach (var existingSound in sounds) {
				if (existingSound.source.clip == clip) counter++;
			}
			// Example: 0 copies playing gives 1, 1 gives 0.75, 2 gives 0.5, 3 or more stay at
			// 0.35.
			soundObject.audio.volume = Mathf.Max(0.35f, 1-(counter*0.25f));
		}
		// Without volumeDownIfDuplicated this scales the prefab's own volume.
		soundObject.audio.volume *= config.baseVolume;
		// Pitch lands in 0.7 to 1.3.
		if (config.randomizePitch) soundObject.audio.pitch = 0.7f + UnityEngine.Random.Range(0.0f, 0.6f);
		soundObject.audio.loop = config.loop;
		
		soundObject.audio.Play();

		// if we don't loop it we dont have to bother to wait for it to finish and so we save it
		Sound soundToReturn = null;
		// Looping sounds are never timed or destroyed here, and the caller gets null for them.
		if (!config.loop) {
			soundToReturn = new Sound();
			soundToReturn.source = soundObject.audio;
			// Uses the clip length at normal pitch.
			soundToReturn.destroyTime = Time.realtimeSinceStartup + clip.length;
			sounds.Add(soundToReturn);
		}

		return soundToReturn;
	}
}
