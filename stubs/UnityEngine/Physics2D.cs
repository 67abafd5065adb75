// A plain stand-in for the Unity 4 engine (Unity can't run here): 2D physics with boxes, kept plain.
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float mass = 1, gravityScale = 1;
		internal Vector2 force;

		public void AddForce(Vector2 force) {
			this.force += force;
		}

		// a copy starts at rest
		internal override Component Copy(GameObject to) {
			Rigidbody2D copy = (Rigidbody2D)base.Copy(to);
			copy.velocity = copy.force = new Vector2(0, 0);
			return copy;
		}
	}

	// a box, no rotation
	public class Collider2D : Behaviour {
		public Vector2 size = new Vector2(1, 1), offset;
		public bool isTrigger;
		// the host's: the share of its speed a bouncing collider keeps (its physics material's)
		public float bounciness;

		internal Vector2 center { get { return (Vector2)transform.position + offset; } }

		internal Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null) return body;
				}
				return null;
			}
		}

		internal bool Overlaps(Collider2D other) {
			Vector2 d = center - other.center;
			return Mathf.Abs(d.x) < (size.x + other.size.x) / 2 && Mathf.Abs(d.y) < (size.y + other.size.y) / 2;
		}

		internal bool Contains(Vector2 point) {
			Vector2 d = point - center;
			return Mathf.Abs(d.x) <= size.x / 2 && Mathf.Abs(d.y) <= size.y / 2;
		}
	}

	public class Collision2D {
		public Collider2D collider;
	}

	public struct RaycastHit2D {
		public Rigidbody2D rigidbody;
		public Transform transform;
		public Vector2 point;
	}

	public struct LayerMask {
		public int value;
		// the host's: the layers' names, as the project's settings give them
		public static string[] names = new string[32];

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		public static string LayerToName(int layer) {
			return names[layer] ?? "";
		}
	}

	public static class Physics2D {
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		// the first active collider whose box holds the point, triggers included
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) {
			return Colliders().Find(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Contains(point));
		}

		// every collider the segment crosses, nearest first
		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end) {
			List<KeyValuePair<float, RaycastHit2D>> hits = new List<KeyValuePair<float, RaycastHit2D>>();
			Vector2 d = end - start;
			foreach (Collider2D c in Colliders()) {
				float enter = 0, exit = 1;
				Vector2 low = c.center - c.size / 2, high = c.center + c.size / 2;
				if (!Slab(start.x, d.x, low.x, high.x, ref enter, ref exit) || !Slab(start.y, d.y, low.y, high.y, ref enter, ref exit)) continue;
				RaycastHit2D hit = new RaycastHit2D { rigidbody = c.attachedRigidbody, point = start + d * enter };
				hit.transform = hit.rigidbody != null ? hit.rigidbody.transform : c.transform;
				hits.Add(new KeyValuePair<float, RaycastHit2D>(enter, hit));
			}
			hits.Sort((a, b) => a.Key.CompareTo(b.Key));
			return hits.ConvertAll(h => h.Value).ToArray();
		}

		static bool Slab(float from, float d, float low, float high, ref float enter, ref float exit) {
			if (d == 0) return from >= low && from <= high;
			float a = (low - from) / d, b = (high - from) / d;
			enter = Mathf.Max(enter, Mathf.Min(a, b));
			exit = Mathf.Min(exit, Mathf.Max(a, b));
			return enter <= exit;
		}

		static List<Collider2D> Colliders() {
			List<Collider2D> found = new List<Collider2D>();
			foreach (GameObject o in Scene.objects) {
				Collider2D c = o.GetComponent<Collider2D>();
				if (o.inScene && c != null && c.enabled && o.activeInHierarchy) found.Add(c);
			}
			return found;
		}

		// gravity and forces move each body; a body's box is pushed out of boxes with no body; then the enter and exit messages
		internal static void Step() {
			List<Collider2D> colliders = Colliders();
			List<Rigidbody2D> bodies = colliders.ConvertAll(c => c.attachedRigidbody);
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			foreach (GameObject o in Scene.objects.ToArray()) {
				Rigidbody2D body = o.GetComponent<Rigidbody2D>();
				if (!o.inScene || body == null || !o.activeInHierarchy) continue;
				body.velocity += (new Vector2(0, -9.81f) * body.gravityScale + body.force / body.mass) * 0.02f;
				body.force = new Vector2(0, 0);
				// Only the position changes here; Unity's Rigidbody2D also rotates under torque
				// and contacts.
				o.transform.position = (Vector2)o.transform.position + body.velocity * 0.02f;
				for (int i = 0; i < colliders.Count; i++) {
					if (colliders[i].isTrigger || bodies[i] != body) continue;
					for (int j = 0; j < colliders.Count; j++) {
						// Only colliders with no body push a body out, so two bodies pass through
						// each other here, unlike Unity, where dynamic bodies collide.
						if (colliders[j].isTrigger || bodies[j] != null || !colliders[i].Overlaps(colliders[j])) continue;
						PushOut(body, colliders[i], colliders[j]);
						now.Add(i < j ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]));
					}
				}
			}
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					if (bodies[i] != bodies[j] && colliders[i].Overlaps(colliders[j])) now.Add((colliders[i], colliders[j]));
				}
			}
			foreach ((Collider2D, Collider2D) pair in now) {
				if (!touching.Contains(pair)) Send(pair, "Enter");
			}
			foreach ((Collider2D, Collider2D) pair in touching) {
				if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null) Send(pair, "Exit");
			}
			touching = now;
		}

		// along the shorter axis; the speed into the wall is lost but for the bounciness' share, reversed
		static void PushOut(Rigidbody2D body, Collider2D c, Collider2D wall) {
			Vector2 d = c.center - wall.center, v = body.velocity;
			float x = (c.size.x + wall.size.x) / 2 - Mathf.Abs(d.x), y = (c.size.y + wall.size.y) / 2 - Mathf.Abs(d.y);
			float sx = d.x < 0 ? -1 : 1, sy = d.y < 0 ? -1 : 1;
			if (x < y) {
				body.transform.position = (Vector2)body.transform.position + new Vector2(sx * x, 0);
				if (v.x * sx < 0) v.x = -v.x * c.bounciness;
			} else {
				body.transform.position = (Vector2)body.transform.position + new Vector2(0, sy * y);
				if (v.y * sy < 0) v.y = -v.y * c.bounciness;
			}
			body.velocity = v;
		}

		static void Send((Collider2D, Collider2D) pair, string what) {
			Collider2D a = pair.Item1, b = pair.Item2;
			if (a.isTrigger || b.isTrigger) {
				a.gameObject.SendMessage("OnTrigger" + what + "2D", b);
				b.gameObject.SendMessage("OnTrigger" + what + "2D", a);
			} else {
				a.gameObject.SendMessage("OnCollision" + what + "2D", new Collision2D { collider = b });
				b.gameObject.SendMessage("OnCollision" + what + "2D", new Collision2D { collider = a });
			}
		}
	}
}
