// A plain stand-in for the Unity 4 engine (Unity can't run here): camera and rendering, kept plain; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		// the active camera tagged MainCamera
		public static Camera main {
			get {
				GameObject o = Scene.objects.Find(g => g.inScene && g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null);
				return o == null ? null : o.GetComponent<Camera>();
			}
		}

		public Rect rect { get { return new Rect(0, 0, 1, 1); } }
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

		// orthographic, from the camera's position
		public Vector3 ScreenToWorldPoint(Vector3 point) {
			float aspect = Screen.width / (float)Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (point.x / Screen.width * 2 - 1) * orthographicSize * aspect, p.y + (point.y / Screen.height * 2 - 1) * orthographicSize, point.z);
		}
	}

	public class Renderer : Component {
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Sprite : Object {
	}

	// keeps the triggers set on it and writes them to standard output
	public class Animator : Behaviour {
		public float speed = 1;
		public List<string> triggers = new List<string>();

		public void SetTrigger(string name) {
			triggers.Add(name);
			Console.WriteLine("anim " + gameObject.name + " " + name);
		}

		internal override Component Copy(GameObject to) {
			Animator copy = (Animator)base.Copy(to);
			copy.triggers = new List<string>();
			return copy;
		}
	}

	public class ParticleSystem : Component {
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public enum FilterMode {
		Point
	}

	public class Texture2D : Object {
		public FilterMode filterMode;
		Color[] pixels;
		int width;

		public Texture2D(int width, int height) {
			this.width = width;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) {
			pixels[y * width + x] = color;
		}

		public Color GetPixel(int x, int y) {
			return pixels[y * width + x];
		}

		/// <summary>
		/// This does nothing here; in Unity it uploads the set pixels to the graphics card.
		/// </summary>
		public void Apply() {
		}
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI {
		public static int depth;
		// the host's: what was drawn this frame
		public static List<Texture2D> drawn = new List<Texture2D>();

		public static void Label(Rect position, Texture2D image, GUIStyle style) {
			// Only the image is recorded; position and style are ignored.
			drawn.Add(image);
		}
	}
}
