// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): a plain object tree with active flags, components, messages called by name
// and Instantiate copying a hierarchy the way Unity copies serialized fields. No rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }

		/// <summary>
		/// Destroy takes effect at once here, just as DestroyImmediate does; Unity only marks the
		/// object and destroys it after the current frame's update, so later code in that frame
		/// still sees it alive in Unity.
		/// </summary>
		public static void Destroy(Object obj) { DestroyImmediate(obj); }

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c) c.gameObject.RemoveComponent(c);
			else obj.m_destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			// The root of the object's tree is marked; Unity's DontDestroyOnLoad works only for
			// root objects or components on them and warns otherwise.
			if (go) go.transform.root.gameObject.m_dontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineLoop.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				Component c = go.GetComponent(type);
				if (c) return c;
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType(typeof(T)) as T; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool m_active = true;
		internal bool m_dontDestroy;
		internal readonly bool isAsset;
		readonly Transform m_transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			isAsset = EngineLoop.buildingAsset;
			m_transform = new Transform();
			Attach(m_transform);
			if (!isAsset) EngineLoop.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get { return m_active && !m_destroyed && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			m_active = value;
			EngineLoop.Refresh(this);
		}

		void Attach(Component c)
		{
			c.m_gameObject = this;
			components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			EngineLoop.Refresh(this);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal void RemoveComponent(Component c)
		{
			if (c is Behaviour b) EngineLoop.Shutdown(b);
			c.m_destroyed = true;
			components.Remove(c);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in components)
				if (c is T t) result.Add(t);
			return result.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			// Inactive parents are searched in this stub too; Unity's GetComponentInParent without
			// the includeInactive flag returns only components on active objects.
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> result = new List<T>();
			Collect(m_transform, includeInactive, result);
			return result.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (c is T item) result.Add(item);
			foreach (Transform child in t.children.ToArray())
				Collect(child, includeInactive, result);
		}

		/// <summary>Calls the named method on every script of this object, as Unity's SendMessage does.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) Messages.Invoke(mb, methodName, value);
		}

		public void BroadcastMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>(false))
				Messages.Invoke(mb, methodName, value);
		}

		internal void DestroyTree()
		{
			foreach (Transform child in m_transform.children.ToArray())
				child.gameObject.DestroyTree();
			foreach (Component c in components.ToArray())
				if (c is Behaviour b) EngineLoop.Shutdown(b);
			foreach (Component c in components)
				c.m_destroyed = true;
			m_destroyed = true;
			if (m_transform.parent != null) m_transform.parent.children.Remove(m_transform);
			EngineLoop.Unregister(this);
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { m_gameObject.SendMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value = null) { m_gameObject.BroadcastMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		internal bool m_awoken, m_on, m_started;
		internal Action m_update, m_lateUpdate;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_gameObject != null) EngineLoop.Refresh(m_gameObject);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	/// <summary>A transform without rotation: parent, children, local position and scale.</summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform m_parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent == value) return;
				Vector3 world = position;
				Vector3 scale = lossyScale;
				if (m_parent != null) m_parent.children.Remove(this);
				m_parent = value;
				if (value != null) value.children.Add(this);
				position = world;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				EngineLoop.Refresh(gameObject);
			}
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }

		public Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
			set
			{
				if (m_parent == null) { localPosition = value; return; }
				Vector3 d = value - m_parent.position, s = m_parent.lossyScale;
				localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}
	}
}
