// Stand-in for the game engine (not the engine itself): plain physics. Bodies get forces, torque
// and gravity each step and rest on axis-aligned collider boxes; casts go straight down.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 down => new Vector3(0f, -1f, 0f);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
	}

	public static class Mathf
	{
		public static float Ceil(float f)
		{
			return MathF.Ceiling(f);
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public bool isKinematic;
		public float maxAngularVelocity = 7f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		Vector3 force;
		Vector3 torque;

		public void AddForce(Vector3 force)
		{
			this.force += force;
		}

		public void AddTorque(Vector3 torque)
		{
			this.torque += torque;
		}

		// 半径 0.5 の物体: 力と重力で動き、0.5 以内の真下にある一番高い箱の上面に載る
		internal void Step(float dt)
		{
			if (!isKinematic) {
				velocity += (force / mass + Vector3.down * 9.81f) * dt;
				angularVelocity += torque / mass * dt;
				if (angularVelocity.magnitude > maxAngularVelocity) {
					angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
				}
				Vector3 position = transform.position + velocity * dt;
				if (velocity.y <= 0f && Physics.SphereCast(position, 0.5f, Vector3.down, out RaycastHit hit) && position.y - hit.collider.top <= 0.5f) {
					position.y = hit.collider.top + 0.5f;
					velocity.y = 0f;
				}
				transform.position = position;
			}
			force = torque = Vector3.zero;
		}
	}

	// 位置を中心とする軸平行の箱
	public class Collider : Component
	{
		/// <summary>
		/// Unity's Collider is a base class with no size that cannot be added on its own. There, a
		/// box's size belongs to BoxCollider.
		/// </summary>
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal float top => transform.position.y + size.y / 2;

		internal bool Holds(Vector3 point, float grow)
		{
			return Math.Abs(point.x - transform.position.x) <= size.x / 2 + grow && Math.Abs(point.z - transform.position.z) <= size.z / 2 + grow;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		// 真下へのキャストだけ: origin 以下で、radius だけ広げた箱が origin の x, z を含む一番高い箱に当たる
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo)
		{
			// The direction argument is ignored in this stub and the cast always goes straight
			// down, unlike Unity, which casts along the given direction.
			hitInfo = new RaycastHit {
				collider = Object.FindObjectsByType<Collider>(FindObjectsSortMode.None)
					.Where(c => c.top <= origin.y && c.Holds(origin, radius))
					.OrderByDescending(c => c.top).FirstOrDefault()
			};
			return hitInfo.collider != null;
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Object.FindObjectsByType<Rigidbody>(FindObjectsSortMode.None)) {
				body.Step(dt);
			}
		}
	}
}
