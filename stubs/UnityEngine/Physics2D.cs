// Stands in for Unity's 2D physics: Rigidbody2D, box colliders in the x-y plane, 2D collision and trigger messages (no bounce, no resting contact).
namespace UnityEngine
{
	public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4 }

	// Nothing here spins a body, so angularDrag and constraints are only kept.
	public class Rigidbody2D : Component
	{
		static Rigidbody2D() { PhysicsWorld.Hook(); }
		public Vector2 velocity;
		public float drag, angularDrag = 0.05f, gravityScale = 1;
		public bool isKinematic;
		public RigidbodyConstraints2D constraints;

		internal void Step(float dt)
		{
			if (isKinematic) return;
			// Gravity is fixed at -9.81 on y in this stub, unlike Unity, which takes
			// Physics2D.gravity.
			velocity = (velocity + new Vector2(0, -9.81f) * (gravityScale * dt)) * (1 / (1 + drag * dt));
			transform.position += new Vector3(velocity.x, velocity.y, 0) * dt;
		}
	}

	public class Collider2D : Component, PhysicsWorld.IShape
	{
		static Collider2D() { PhysicsWorld.Hook(); }
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

		internal virtual Vector2 Size { get { return Vector2.one; } }

		/// <summary>
		/// Only the object's active state counts here; Unity also skips a disabled collider, which
		/// this stub cannot have.
		/// </summary>
		bool PhysicsWorld.IShape.Live { get { return gameObject.activeInHierarchy; } }
		bool PhysicsWorld.IShape.Trigger { get { return isTrigger; } }
		Component PhysicsWorld.IShape.Body { get { return attachedRigidbody; } }
		bool PhysicsWorld.IShape.Moving { get { Rigidbody2D r = attachedRigidbody; return r != null && !r.isKinematic; } }

		void PhysicsWorld.IShape.Box(out Vector3 min, out Vector3 max)
		{
			PhysicsWorld.Box(transform, new Vector3(offset.x, offset.y, 0), new Vector3(Size.x, Size.y, 0), out min, out max);
			min.z = float.NegativeInfinity;
			max.z = float.PositiveInfinity;
		}

		void PhysicsWorld.IShape.Send(string phase, PhysicsWorld.IShape other)
		{
			Collider2D o = (Collider2D)other;
			if (isTrigger || o.isTrigger) PhysicsWorld.Send(this, attachedRigidbody, "OnTrigger" + phase + "2D", o);
			else PhysicsWorld.Send(this, attachedRigidbody, "OnCollision" + phase + "2D", new Collision2D(o, o.attachedRigidbody));
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 Size { get { return size; } }
	}

	public class Collision2D
	{
		public GameObject gameObject { get; }

		internal Collision2D(Collider2D other, Rigidbody2D body)
		{
			gameObject = body != null ? body.gameObject : other.gameObject;
		}
	}
}
