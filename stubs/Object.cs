// Plain stand-in for the Unity engine's objects (Object, GameObject, Component, Behaviour,
// MonoBehaviour) and its script attributes: only what the game's scripts call, no editor, no native
// side. The world these objects live in is kept by Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !Gone(o);
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
			Engine.Clone(original, null, position, rotation);

		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? (target as Component).gameObject).kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool live, kept;

		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.Made(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T AddComponent<T>() where T : Component => (T)Engine.Add(this, typeof(T));
		public bool CompareTag(string tag) => this.tag == tag;

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			Engine.SyncTree(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);

		/// <summary>
		/// This stub also searches inactive objects, unlike Unity, whose GetComponentInParent skips
		/// inactive ones by default.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool on = true;

		public bool enabled
		{
			get => on;
			set
			{
				on = value;
				if (this is MonoBehaviour mb)
					Engine.Sync(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, isOn, started;

		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void Invoke(string methodName, float time) => Engine.Later(this, methodName, time, 0f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Later(this, methodName, time, repeatRate);
		public void CancelInvoke(string methodName) => Engine.Cancel(this, methodName);
	}
}
