// Stand-in for the Unity engine's object model (namespace UnityEngine): objects, game objects,
// components, transforms and scripts, as the game's scripts, the example and the tests use them.
// Host (UnityEngine.Host.cs) runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Objects, game objects with their component lists and transform hierarchy, and scripts, whose
	/// lifecycle callbacks the Host class calls by name.
	/// </summary>
	public class Object
	{
		string ownName;
		internal bool destroyed;

		public virtual string name
		{
			get { return ownName; }
			set { ownName = value; }
		}

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = !ReferenceEquals(a, null) && !a.destroyed, aliveB = !ReferenceEquals(b, null) && !b.destroyed;
			return aliveA && aliveB ? ReferenceEquals(a, b) : aliveA == aliveB;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object && this == (Object) other;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// Clones the object with its children and components (public fields copied).
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Public fields are copied as they stand, so one pointing into the cloned hierarchy
			// still points at the original, unlike Unity, which remaps such references to the
			// clone; private fields marked SerializeField, which Unity copies, are skipped here.
			GameObject source = original is Component ? ((Component) original).gameObject : (GameObject) original;
			Host.building++;
			GameObject clone = source.Clone(null);
			Host.building--;
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Host.Wake(clone);
			return original is Component ? clone.GetComponent(original.GetType()) : clone;
		}

		public static void Destroy(Object obj, float t)
		{
			Host.Destroy(obj, t);
		}

		// The scripts of that type on active objects.
		public static Object[] FindObjectsOfType(Type type)
		{
			return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component) target).gameObject : (GameObject) target;
			go.kept = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type requiredComponent)
		{
			type = requiredComponent;
		}
	}

	public enum Space { World, Self }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		readonly Transform ownTransform;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.go = this;
			components.Add(ownTransform);
			Host.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive(bool value)
		{
			// Deactivating sends no OnDisable, unlike Unity, which calls it on each enabled script
			// that goes inactive.
			bool wasActive = activeInHierarchy;
			active = value;
			if (!wasActive && activeInHierarchy)
				Host.Wake(this);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T) GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		// By class name, as the engine does.
		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T) AddComponent(typeof(T));
		}

		// Adds the components that the type requires first, and gives its public GUIStyle fields a
		// GUIStyle, as the engine's serializer does.
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(required.type) == null)
					AddComponent(required.type);
			Component component = (Component) Activator.CreateInstance(type, true);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (field.FieldType == typeof(GUIStyle) && field.GetValue(component) == null)
					field.SetValue(component, new GUIStyle());
			Attach(component);
			if (component is MonoBehaviour)
				Host.Enable((MonoBehaviour) component);
			return component;
		}

		void Attach(Component component)
		{
			component.go = this;
			components.Add(component);
			if (component is MonoBehaviour)
				Host.behaviours.Add((MonoBehaviour) component);
		}

		// Calls the method on every script of this object.
		public void SendMessage(string methodName)
		{
			if (!Host.Send(this, methodName))
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		// The first active object of that name.
		public static GameObject Find(string name)
		{
			// The name is matched whole, unlike Unity, which reads a name with '/' as a path
			// through the hierarchy.
			return Host.objects.Find(o => o.name == name && o.activeInHierarchy);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.active = active;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component component in components)
			{
				if (component is Transform)
					continue;
				Component made = (Component) Activator.CreateInstance(component.GetType(), true);
				foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					if (!field.IsInitOnly)
						field.SetValue(made, field.GetValue(component));
				copy.Attach(made);
			}
			foreach (Transform child in transform.children)
				child.gameObject.Clone(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		// The engine's old shortcut for the object's active state.
		public bool active
		{
			get { return go.activeSelf; }
			set { go.SetActive(value); }
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public T GetComponent<T>() where T : Component
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return go.GetComponent(type);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the local position and rotation.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Unity instead keeps the world position and rotation when the parent changes.
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public Vector3 position
		{
			// The parent's scale is left out here, unlike Unity, where it also stretches the local
			// position.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		// A child by name, inactive ones too.
		public Transform Find(string name)
		{
			// Only direct children match, and the name is not split at '/' as Unity's
			// Transform.Find does for paths.
			return children.Find(c => c.name == name);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
			if (relativeTo == Space.Self)
				localRotation = localRotation * turn;
			else
				rotation = turn * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so setting it calls neither OnEnable nor OnDisable, unlike Unity's
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Host.StartCoroutine(this, routine);
		}

		public void StartCoroutine(string methodName)
		{
			Host.StartCoroutine(this, methodName, new object[0]);
		}

		public void StartCoroutine(string methodName, object value)
		{
			Host.StartCoroutine(this, methodName, new object[] { value });
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Host.invokes.Add(new Host.Repeat { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			Host.invokes.RemoveAll(r => r.owner == this && r.method == methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
