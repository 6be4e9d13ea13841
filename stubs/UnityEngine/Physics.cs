// A stand-in for the Unity engine's 2D physics: falling bodies, boxes that touch, and their messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum ForceMode2D { Impulse }

	public class Rigidbody2D : Component {
		public RigidbodyType2D bodyType;
		public Vector2 velocity;
		public float gravityScale = 1;
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity.x += force.x; velocity.y += force.y; }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 size = new(1, 1);
		internal Vector2 Half => new(Math.Abs(size.x * transform.localScale.x) / 2, Math.Abs(size.y * transform.localScale.y) / 2);
		internal float Top => transform.position.y + Half.y;
		internal bool Touches(Collider2D other) =>
			Math.Abs(transform.position.x - other.transform.position.x) <= Half.x + other.Half.x + 1e-3f &&
			Math.Abs(transform.position.y - other.transform.position.y) <= Half.y + other.Half.y + 1e-3f;
	}
	public class BoxCollider2D : Collider2D { }
	public class EdgeCollider2D : Collider2D { }

	public class Collision2D {
		public Collider2D collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Physics2D {
		internal static HashSet<(Collider2D, Collider2D)> contacts = new();
		static HashSet<(Collider2D, Collider2D)> ignored = new();
		static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b) => a.id < b.id ? (a, b) : (b, a);

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true) {
			if (ignore) ignored.Add(Pair(collider1, collider2));
			else ignored.Remove(Pair(collider1, collider2));
		}

		internal static void Step() {
			var colliders = Host.objects.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			foreach (var body in Host.objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null && b.bodyType != RigidbodyType2D.Static)) {
				if (body.bodyType == RigidbodyType2D.Dynamic) body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
				var me = colliders.FirstOrDefault(c => c.gameObject == body.gameObject);
				float bottom = body.transform.position.y - (me?.Half.y ?? 0);
				body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * Time.deltaTime;
				// Only falling bodies are stopped here, kinematic ones included, whereas Unity
				// blocks dynamic bodies in every direction and doesn't stop kinematic ones.
				if (me == null || body.velocity.y >= 0) continue;
				foreach (var c in colliders)
					if (c.gameObject != body.gameObject && !c.isTrigger && !ignored.Contains(Pair(me, c)) && me.Touches(c) && bottom >= c.Top - 1e-3f) {
						body.transform.position.y = c.Top + me.Half.y;
						body.velocity.y = 0;
					}
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					var (a, b) = Pair(colliders[i], colliders[j]);
					if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && !ignored.Contains((a, b)) && a.Touches(b)) now.Add((a, b));
				}
			foreach (var (a, b) in now.Except(contacts)) {
				Tell(a, b, "Enter");
				Tell(b, a, "Enter");
			}
			// Pairs without a trigger never get an Exit message, so OnCollisionExit2D is never
			// sent here, unlike in Unity.
			foreach (var (a, b) in contacts.Except(now).Where(p => p.Item1.isTrigger || p.Item2.isTrigger)) {
				Tell(a, b, "Exit");
				Tell(b, a, "Exit");
			}
			contacts = now;
		}

		static void Tell(Collider2D to, Collider2D other, string what) {
			if (to.isTrigger || other.isTrigger) Host.SendAll(to.gameObject, "OnTrigger" + what + "2D", other);
			else Host.SendAll(to.gameObject, "OnCollision" + what + "2D", new Collision2D { collider = other });
		}
	}
}
