// Stand-in for the Unity engine's physics, audio, animation and rendering components
// (namespace UnityEngine). Physics is plain: a body moves by its velocity, and wheel colliders under
// it push it along its facing and steer it; collisions come from the host (Host.Hit).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public float drag;
		public Vector3 centerOfMass;
	}

	public class Collider : Component
	{
	}

	public class WheelCollider : Collider
	{
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float rpm;
		public float radius = 0.5f;
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Collider otherCollider;
	}

	static class Physics
	{
		// Wheels push the body along its facing by motor torque less brake torque, turn its heading
		// by their steer angle (degrees a second) as it moves, and their rpm follows its speed.
		internal static void Step(Rigidbody body, float dt)
		{
			Transform t = body.transform;
			List<WheelCollider> wheels = Wheels(body.transform).ToList();
			if (wheels.Count > 0)
			{
				float speed = Vector3.Dot(body.velocity, t.rotation * Vector3.forward);
				speed += wheels.Sum(w => w.motorTorque / w.radius) / body.mass * dt;
				float braking = wheels.Sum(w => w.brakeTorque / w.radius) / body.mass * dt;
				speed = speed > 0 ? Math.Max(0, speed - braking) : Math.Min(0, speed + braking);
				if (speed != 0)
					t.rotation = Quaternion.AngleAxis(wheels.Average(w => w.steerAngle) * dt * Math.Sign(speed), Vector3.up) * t.rotation;
				body.velocity = t.rotation * Vector3.forward * speed;
				foreach (WheelCollider w in wheels)
					w.rpm = speed / (2 * (float) Math.PI * w.radius) * 60;
			}
			body.velocity = body.velocity * Math.Max(0, 1 - body.drag * dt);
			t.position = t.position + body.velocity * dt;
		}

		static IEnumerable<WheelCollider> Wheels(Transform t)
		{
			return t.gameObject.components.OfType<WheelCollider>().Concat(t.children.SelectMany(Wheels));
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public AudioClip clip;
		// What PlayOneShot has played, in order.
		public readonly List<AudioClip> played = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip)
		{
			played.Add(clip);
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class AnimationClip : Object
	{
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		public AnimationState this[string name] { get { return states[name]; } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState();
		}

		public bool Play(string animation)
		{
			if (!states.ContainsKey(animation))
				return false;
			playing = animation;
			return true;
		}

		public bool IsPlaying(string name)
		{
			return playing == name;
		}
	}

	public class Renderer : Component
	{
		public Material[] materials;

		public Material material { get { return materials[0]; } }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			return floats.TryGetValue(name, out float value) ? value : 0;
		}

		public void SetTextureOffset(string name, Vector2 offset)
		{
			offsets[name] = offset;
		}

		public Vector2 GetTextureOffset(string name)
		{
			return offsets.TryGetValue(name, out Vector2 offset) ? offset : new Vector2(0, 0);
		}
	}
}
