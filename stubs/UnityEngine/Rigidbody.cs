// Stands in for the engine's rigid body (UnityEngine.Rigidbody). Forces and torques gathered
// during a frame change the velocities in the next Physics.Simulate step, which then moves the
// transform by them. Rotational inertia is taken as the mass.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float maxAngularVelocity { get; set; } = 7f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		Vector3 force, acceleration, torque, angularAcceleration;

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
			case ForceMode.Force: force += f; break;
			case ForceMode.Acceleration: acceleration += f; break;
			// Impulse and velocity-change modes alter velocity (and, in AddTorque,
			// angularVelocity) at once in this stub. Unity applies them in the next physics step,
			// so a value read right after the call differs.
			case ForceMode.Impulse: if (!isKinematic) velocity += f / mass; break;
			case ForceMode.VelocityChange: if (!isKinematic) velocity += f; break;
			}
		}

		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
			case ForceMode.Force: torque += t; break;
			case ForceMode.Acceleration: angularAcceleration += t; break;
			case ForceMode.Impulse: if (!isKinematic) angularVelocity += t / mass; break;
			case ForceMode.VelocityChange: if (!isKinematic) angularVelocity += t; break;
			}
		}

		/// <summary>Pushes the body away from the explosion, weaker with distance, none beyond radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 d = transform.position - from;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius)
				return;
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = dist > 1e-6f ? d / dist : Vector3.up;
			AddForce(dir * (explosionForce * falloff), mode);
		}

		internal void Integrate(float dt)
		{
			if (!isKinematic)
			{
				Vector3 v = velocity + (force / mass + acceleration + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
				velocity = v * Mathf.Clamp01(1f - drag * dt);
				Vector3 w = angularVelocity + (torque / mass + angularAcceleration) * dt;
				w *= Mathf.Clamp01(1f - angularDrag * dt);
				if (w.magnitude > maxAngularVelocity)
					w = w.normalized * maxAngularVelocity;
				angularVelocity = w;
				transform.position += velocity * dt;
				float angle = w.magnitude * dt * Mathf.Rad2Deg;
				if (angle > 0f)
					transform.rotation = Quaternion.AngleAxis(angle, w) * transform.rotation;
			}
			force = acceleration = torque = angularAcceleration = Vector3.zero;
		}
	}
}
