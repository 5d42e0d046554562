// Stand-in for Klak.Math (Klak): not that package. DTween.Step, the two forms the scripts call.
using System;
using UnityEngine;

namespace Klak.Math
{
	public static class DTween
	{
		// A critically damped spring moved toward the target over Time.deltaTime: the exact solution
		// of x'' = -speed² (x - target) - 2 speed x', from the current position and velocity.
		static Vector4 Step (Vector4 current, Vector4 target, ref Vector4 velocity, float speed, bool quaternion)
		{
			float dt = Time.deltaTime, decay = MathF.Exp (-speed * dt);
			Vector4 offset = current - target, slope = velocity + offset * speed;
			velocity = (velocity - slope * (speed * dt)) * decay;
			Vector4 next = target + (offset + slope * dt) * decay;
			return quaternion ? next.normalized : next;
		}

		public static Vector3 Step (Vector3 current, Vector3 target, ref Vector3 velocity, float speed)
		{
			Vector4 v = velocity;
			Vector3 next = Step (current, target, ref v, speed, false);
			velocity = v;
			return next;
		}

		public static Quaternion Step (Quaternion current, Quaternion target, ref Vector4 velocity, float speed)
		{
			Vector4 q = Step (new Vector4 (current.x, current.y, current.z, current.w), new Vector4 (target.x, target.y, target.z, target.w), ref velocity, speed, true);
			return new Quaternion (q.x, q.y, q.z, q.w);
		}
	}
}
