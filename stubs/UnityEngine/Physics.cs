// Stand-in of the engine for running the game here: plain 2D physics. Every collider is an
// axis-aligned box; bodies fall, are pushed out of solid boxes along the axis they move on, and
// contacts that begin send OnCollisionEnter2D or OnTriggerEnter2D to both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1, mass = 1;
		public void AddForce(Vector2 force) => velocity += force / mass / Engine.framesPerSecond;
	}

	/// <summary>A box of the given size around the object's position; a circle counts as its square.</summary>
	public class Collider2D : Component {
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;
		/// <summary>0 stops the body on contact, 1 reverses its speed.</summary>
		public float bounciness;

		/// <summary>Whether the boxes overlap, or lie within the margin of each other on each axis.</summary>
		internal bool Overlaps(Collider2D other, Vector2 margin) {
			Vector3 a = transform.position, b = other.transform.position;
			return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 + margin.x && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2 + margin.y;
		}
	}

	public class Collision2D {
		public Collider2D collider;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public struct LayerMask {
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public static class Physics2D {
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static List<Collider2D> colliders = new List<Collider2D>();
		static int collidersFrame = -1;

		static List<Collider2D> Colliders() {
			if (collidersFrame != Engine.frameCount) {
				colliders = Engine.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).ToList();
				collidersFrame = Engine.frameCount;
			}
			return colliders;
		}

		/// <summary>The nearest collider on the given layers that the segment meets, one it starts inside included.</summary>
		public static RaycastHit2D Linecast(Vector2 from, Vector2 to, int layerMask) {
			var hit = new RaycastHit2D();
			float nearest = 2;
			foreach (var c in Colliders()) {
				if ((layerMask >> c.gameObject.layer & 1) == 0) continue;
				float enter = 0, leave = 1;
				for (int axis = 0; axis < 2; axis++) {
					float d = to[axis] - from[axis], low = c.transform.position[axis] - c.size[axis] / 2 - from[axis], high = low + c.size[axis];
					if (d == 0) {
						if (low >= 0 || high <= 0) leave = -1;
						continue;
					}
					enter = Math.Max(enter, Math.Min(low / d, high / d));
					leave = Math.Min(leave, Math.Max(low / d, high / d));
				}
				if (enter < leave && enter < nearest) {
					nearest = enter;
					hit.collider = c;
				}
			}
			return hit;
		}

		internal static void Step(float dt) {
			var all = Colliders();
			foreach (var body in Engine.All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null && !b.isKinematic).ToList()) {
				body.velocity.y -= 9.81f * body.gravityScale * dt;
				var box = body.GetComponent<Collider2D>();
				for (int axis = 0; axis < 2; axis++) {
					var p = body.transform.position;
					p[axis] += body.velocity[axis] * dt;
					body.transform.position = p;
					if (box == null || box.isTrigger || body.velocity[axis] == 0) continue;
					// Boxes that only meet at an edge across the axis are not in the way.
					var margin = new Vector2(-0.001f, -0.001f);
					margin[axis] = 0.001f;
					foreach (var other in all) {
						if (other == box || other.isTrigger || !box.Overlaps(other, margin)) continue;
						float edge = (box.size[axis] + other.size[axis]) / 2, at = other.transform.position[axis];
						p[axis] = at + (p[axis] < at ? -edge : edge);
						body.transform.position = p;
						body.velocity[axis] *= -box.bounciness;
					}
				}
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider2D a = all[i], b = all[j];
					if (!a.Overlaps(b, new Vector2(0.01f, 0.01f)) || a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
					now.Add((a, b));
					if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
					Tell(a, b);
					Tell(b, a);
				}
			}
			touching = now;
		}

		static void Tell(Collider2D to, Collider2D other) {
			bool trigger = to.isTrigger || other.isTrigger;
			foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
				Engine.Send(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D { collider = other });
		}
	}
}
