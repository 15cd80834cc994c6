// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
// Only the members that the game calls; the frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		internal static List<Object> destroyed = new List<Object>();

		/// <summary>
		/// Casts to GameObject, so passing a component throws InvalidCastException here; Unity
		/// clones that component's whole object and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject copy = GameObject.Copy((GameObject)original, null);
			copy.Wake();
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = GameObject.Copy((GameObject)original, null);
			copy.transform.position = position;
			copy.Wake();
			return copy;
		}

		/// <summary>
		/// Only records the object in a list here; Unity removes it after the current frame's
		/// updates.
		/// </summary>
		public static void Destroy(Object obj)
		{
			destroyed.Add(obj);
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			scene.Add(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Matches the whole name only; Unity also takes a path with slashes.
		/// </summary>
		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>())
				if (!components.Any(c => required.type.IsInstanceOfType(c)))
					AddComponent(required.type);
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			if (Host.running && scene.Contains(this) && activeInHierarchy)
				Wake(component as MonoBehaviour);
			return component;
		}

		/// <summary>
		/// Deactivating calls no OnDisable here, unlike Unity, which calls it on each active
		/// behaviour.
		/// </summary>
		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (value && !wasActive && Host.running && scene.Contains(this))
				Wake();
		}

		/// <summary>Calls every method of that name, private ones too, on this object's behaviours.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A name with no receiver passes silently here; Unity's default RequireReceiver logs
			// an error.
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo method = behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (value == null ? 0 : 1));
				if (method != null)
					method.Invoke(behaviour, value == null ? null : new[] { value });
			}
		}

		/// <summary>Awake (once) and OnEnable for the active behaviours of this hierarchy.</summary>
		internal void Wake()
		{
			if (!activeInHierarchy)
				return;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
				Wake(behaviour);
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Wake();
		}

		internal static void Wake(MonoBehaviour behaviour)
		{
			if (behaviour == null)
				return;
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				behaviour.Call("Awake");
			}
			behaviour.Call("OnEnable");
		}

		/// <summary>Copies the hierarchy as Unity does from serialized data.</summary>
		internal static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
			copy.tag = original.tag;
			copy.activeSelf = original.activeSelf;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.eulerAngles = original.transform.eulerAngles;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.SetParent(parent);
			foreach (Component component in original.components.Skip(1))
			{
				Component clone;
				if (component is MonoBehaviour)
				{
					clone = (Component)Activator.CreateInstance(component.GetType());
					foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
						if (!field.FieldType.IsClass || field.FieldType.IsArray || field.FieldType == typeof(string)
							|| typeof(Object).IsAssignableFrom(field.FieldType) || field.FieldType.IsDefined(typeof(SerializableAttribute), false))
							field.SetValue(clone, field.GetValue(component));
				}
				else
					clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		internal virtual Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting this calls no OnEnable or OnDisable here, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<KeyValuePair<string, IEnumerator>> coroutines = new List<KeyValuePair<string, IEnumerator>>();

		internal void Call(string methodName, params object[] args)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, args.Select(a => a.GetType()).ToArray(), null);
			if (method != null)
				method.Invoke(this, args);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			StartCoroutine(null, routine);
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine(methodName, (IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));
		}

		public void StartCoroutine(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			StartCoroutine(methodName, (IEnumerator)method.Invoke(this, new[] { value }));
		}

		void StartCoroutine(string name, IEnumerator routine)
		{
			// Runs to its first yield at once, as Unity does.
			if (routine.MoveNext())
				coroutines.Add(new KeyValuePair<string, IEnumerator>(name, routine));
		}

		public void StopCoroutine(string methodName)
		{
			coroutines.RemoveAll(c => c.Key == methodName);
		}

		internal void StepCoroutines()
		{
			foreach (KeyValuePair<string, IEnumerator> coroutine in coroutines.ToArray())
			{
				WaitForSeconds wait = coroutine.Value.Current as WaitForSeconds;
				if (wait != null && Time.time < wait.until)
					continue;
				if (coroutines.Contains(coroutine) && !coroutine.Value.MoveNext())
					coroutines.Remove(coroutine);
			}
		}
	}

	/// <summary>Waits in scaled time, so it stalls while Time.timeScale is 0.</summary>
	public class WaitForSeconds
	{
		internal float until;

		public WaitForSeconds(float seconds)
		{
			until = Time.time + seconds;
		}
	}

	/// <summary>No rotation or scale of the parent is applied: position = parent's position + localPosition.</summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 eulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				SetParent(value);
				position = world;
			}
		}

		internal void SetParent(Transform value)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		/// <summary>
		/// Adds to the Euler angles and ignores relativeTo; Unity rotates about local or world axes
		/// by that choice.
		/// </summary>
		public void Rotate(float x, float y, float z, Space relativeTo)
		{
			eulerAngles = eulerAngles + new Vector3(x, y, z);
		}
	}
}
