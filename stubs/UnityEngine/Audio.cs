// A plain stand-in for the Unity 4 engine (Unity can't run here): sound. The speakers are standard output.
using System;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pan, volume = 1, pitch = 1;
		public bool loop, isPlaying;

		public void Play() {
			isPlaying = true;
			Console.WriteLine("sound " + clip.name);
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class AudioListener : Behaviour {
	}
}
