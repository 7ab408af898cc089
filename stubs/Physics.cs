// Stand-in for the engine: plain physics with axis-aligned colliders, no physics engine behind it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;

		// A force acts over one fixed step.
		public void AddForce(Vector3 force)
		{
			velocity += force * (Time.deltaTime / mass);
		}

		// Pushes the body along the line from the position to its centre, falling off to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = (collider != null ? collider.bounds.center : transform.position) - explosionPosition;
			if (away.magnitude < explosionRadius) {
				AddForce(away.normalized * (explosionForce * (1 - away.magnitude / explosionRadius)));
			}
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;

		public abstract Bounds bounds { get; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}

	// The capsule stands along y.
	public sealed class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2;

		public override Bounds bounds
		{
			get { return new Bounds(transform.position + center, new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius)); }
		}
	}

	public sealed class Collision
	{
		public readonly GameObject gameObject;

		internal Collision(GameObject other) { gameObject = other; }
	}

	public static class Physics
	{
		private const float gravity = -9.81f;
		private static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();

		private static IEnumerable<Collider> Live()
		{
			return GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		// True where the ray enters a live collider within the distance; a collider that holds the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
		{
			direction = direction.normalized;
			foreach (Collider c in Live()) {
				Bounds b = c.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int axis = 0; axis < 3; axis++) {
					if (direction[axis] != 0) {
						float t1 = (b.min[axis] - origin[axis]) / direction[axis], t2 = (b.max[axis] - origin[axis]) / direction[axis];
						near = Math.Max(near, Math.Min(t1, t2));
						far = Math.Min(far, Math.Max(t1, t2));
					} else if (origin[axis] < b.min[axis] || origin[axis] > b.max[axis]) {
						near = float.PositiveInfinity;
					}
				}
				if (near >= 0 && near <= far && near <= distance) {
					return true;
				}
			}
			return false;
		}

		// The live colliders whose bounds come within the radius.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Live().Where(c => {
				Bounds b = c.bounds;
				Vector3 closest = new Vector3(Math.Clamp(position.x, b.min.x, b.max.x), Math.Clamp(position.y, b.min.y, b.max.y), Math.Clamp(position.z, b.min.z, b.max.z));
				return (closest - position).magnitude <= radius;
			}).ToArray();
		}

		// One fixed step: each live body falls and moves axis by axis; a move that would make its collider overlap
		// another is undone on that axis and that part of its velocity zeroed. Colliders that meet so for the first
		// step each get OnCollisionEnter naming the other.
		internal static void Simulate()
		{
			HashSet<(GameObject, GameObject)> met = new HashSet<(GameObject, GameObject)>();
			foreach (Rigidbody body in GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Rigidbody>()).ToList()) {
				body.velocity.y += gravity * Time.deltaTime;
				for (int axis = 0; axis < 3; axis++) {
					Vector3 before = body.transform.position, after = before;
					after[axis] += body.velocity[axis] * Time.deltaTime;
					body.transform.position = after;
					List<Collider> others = Overlapping(body.gameObject);
					if (others.Count > 0) {
						body.transform.position = before;
						body.velocity[axis] = 0;
					}
					foreach (Collider other in others) {
						met.Add((body.gameObject, other.gameObject));
						met.Add((other.gameObject, body.gameObject));
					}
				}
			}
			foreach ((GameObject a, GameObject b) in met.Except(contacts).ToList()) {
				a.SendMessage("OnCollisionEnter", new Collision(b), SendMessageOptions.DontRequireReceiver);
			}
			contacts = met;
		}

		private static List<Collider> Overlapping(GameObject body)
		{
			List<Collider> own = Live().Where(c => c.gameObject == body).ToList();
			return Live().Where(c => c.gameObject != body && own.Any(o => Overlap(o.bounds, c.bounds))).ToList();
		}

		private static bool Overlap(Bounds a, Bounds b)
		{
			for (int axis = 0; axis < 3; axis++) {
				if (a.min[axis] >= b.max[axis] || a.max[axis] <= b.min[axis]) {
					return false;
				}
			}
			return true;
		}
	}
}
