// Stands in for Unity's 3D physics: Rigidbody, colliders as boxes, collision and trigger messages (no bounce, no resting contact).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Acceleration, Impulse, VelocityChange }

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class Rigidbody : Component
	{
		static Rigidbody() { PhysicsWorld.Hook(); }
		public Vector3 velocity;
		public bool isKinematic, useGravity = true;
		public float drag;
		Vector3 accel;

		// Every body has mass 1, so an impulse is a change of velocity.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Acceleration) accel += force;
			else velocity += force;
		}

		// Plain: the force acts on the centre; no torque is worked out.
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }

		// Push away from the centre (lowered by upwardsModifier), falling off linearly to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 d = transform.position - (explosionPosition - new Vector3(0, upwardsModifier, 0));
			float f = explosionRadius > 0 ? explosionForce * Mathf.Max(0, 1 - d.magnitude / explosionRadius) : explosionForce;
			AddForce(d.normalized * f, mode);
		}

		internal void Step(float dt)
		{
			if (isKinematic) { accel = Vector3.zero; return; }
			if (useGravity) velocity += Physics.gravity * dt;
			velocity = (velocity + accel * dt) * (1 / (1 + drag * dt));
			accel = Vector3.zero;
			transform.position += velocity * dt;
		}
	}

	public class Collider : Component, PhysicsWorld.IShape
	{
		static Collider() { PhysicsWorld.Hook(); }
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		internal virtual Vector3 Size { get { return Vector3.one; } }
		internal virtual Vector3 Center { get { return Vector3.zero; } }

		bool PhysicsWorld.IShape.Live { get { return enabled && gameObject.activeInHierarchy; } }
		bool PhysicsWorld.IShape.Trigger { get { return isTrigger; } }
		Component PhysicsWorld.IShape.Body { get { return attachedRigidbody; } }
		bool PhysicsWorld.IShape.Moving { get { Rigidbody r = attachedRigidbody; return r != null && !r.isKinematic; } }
		void PhysicsWorld.IShape.Box(out Vector3 min, out Vector3 max) { PhysicsWorld.Box(transform, Center, Size, out min, out max); }

		void PhysicsWorld.IShape.Send(string phase, PhysicsWorld.IShape other)
		{
			Collider o = (Collider)other;
			if (isTrigger || o.isTrigger) { PhysicsWorld.Send(this, attachedRigidbody, "OnTrigger" + phase, o); return; }
			PhysicsWorld.Send(this, attachedRigidbody, "OnCollision" + phase, new Collision(o, o.attachedRigidbody));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 Size { get { return size; } }
		internal override Vector3 Center { get { return center; } }
	}

	public class Collision
	{
		public GameObject gameObject { get; }
		public Transform transform { get { return gameObject.transform; } }

		internal Collision(Collider other, Rigidbody body)
		{
			gameObject = body != null ? body.gameObject : other.gameObject;
		}
	}

	/// <summary>The step both physics stand-ins share: bodies move, then every live shape is box-tested against every other.</summary>
	internal static class PhysicsWorld
	{
		internal interface IShape
		{
			bool Live { get; }
			bool Trigger { get; }
			Component Body { get; }
			bool Moving { get; }
			void Box(out Vector3 min, out Vector3 max);
			void Send(string phase, IShape other);
		}

		static bool hooked;
		static HashSet<(IShape, IShape)> touching = new HashSet<(IShape, IShape)>();

		internal static void Hook()
		{
			if (hooked) return;
			hooked = true;
			EngineHost.FixedStep += Step;
		}

		struct Entry
		{
			public IShape shape;
			public Component body;
			public bool trigger, moving, is3D;
			public Vector3 min, max;
		}

		static void Step()
		{
			float dt = Time.deltaTime;
			List<IShape> shapes = new List<IShape>();
			foreach (GameObject root in EngineHost.Roots())
			{
				foreach (Rigidbody r in root.GetComponentsInChildren<Rigidbody>()) r.Step(dt);
				foreach (Rigidbody2D r in root.GetComponentsInChildren<Rigidbody2D>()) r.Step(dt);
			}
			foreach (GameObject root in EngineHost.Roots())
			{
				shapes.AddRange(root.GetComponentsInChildren<Collider>());
				shapes.AddRange(root.GetComponentsInChildren<Collider2D>());
			}
			List<Entry> live = new List<Entry>();
			foreach (IShape s in shapes)
			{
				if (!s.Live) continue;
				Entry e = new Entry { shape = s, body = s.Body, trigger = s.Trigger, moving = s.Moving, is3D = s is Collider };
				s.Box(out e.min, out e.max);
				live.Add(e);
			}
			HashSet<(IShape, IShape)> now = new HashSet<(IShape, IShape)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Entry a = live[i], b = live[j];
					if (a.is3D != b.is3D || !Touch(a, b)) continue;
					var pair = touching.Contains((b.shape, a.shape)) ? (b.shape, a.shape) : (a.shape, b.shape);
					now.Add(pair);
					string phase = touching.Contains(pair) ? "Stay" : "Enter";
					a.shape.Send(phase, b.shape);
					b.shape.Send(phase, a.shape);
				}
			foreach (var (a, b) in touching)
			{
				// Pairs whose shape was destroyed or switched off are dropped without a message.
				if (now.Contains((a, b)) || (Object)a == null || (Object)b == null || !a.Live || !b.Live) continue;
				a.Send("Exit", b);
				b.Send("Exit", a);
			}
			touching = now;
		}

		// Unity's rule: triggers need a rigidbody on either side, collisions a moving (non-kinematic) one.
		static bool Touch(Entry a, Entry b)
		{
			if ((Object)a.body == (Object)b.body) return false;
			if (a.trigger || b.trigger ? a.body == null && b.body == null : !a.moving && !b.moving) return false;
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
		}

		/// <summary>World-aligned box around a box of the given local centre and size under t (scale and rotation of t and its parents).</summary>
		internal static void Box(Transform t, Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
		{
			Vector3 s = Vector3.one;
			for (Transform p = t; p != null; p = p.parent) s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
			Quaternion q = t.rotation;
			Vector3 c = t.position + q * new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			Vector3 ax = q * new Vector3(size.x * s.x / 2, 0, 0), ay = q * new Vector3(0, size.y * s.y / 2, 0), az = q * new Vector3(0, 0, size.z * s.z / 2);
			Vector3 e = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y), Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
			min = c - e;
			max = c + e;
		}

		/// <summary>The message goes to the collider's object and, when it is another object, to its rigidbody's.</summary>
		internal static void Send(Component shape, Component body, string message, object arg)
		{
			shape.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			if (body != null && body.gameObject != shape.gameObject) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
