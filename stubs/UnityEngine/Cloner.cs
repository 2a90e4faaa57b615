// Stand-in for Unity's Instantiate: copies a GameObject with its children and components. As in Unity,
// each script is made anew (its field initialisers run) and only the fields Unity would serialize are
// copied: public or [SerializeField] fields of plain values, engine objects, arrays and lists of them
// and [Serializable] classes. References that point inside the copied hierarchy are remapped to the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original)
		{
			GameObject source = original is Component c ? c.gameObject : original as GameObject;
			if (source == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = null;
			EngineLoop.Deferred(delegate
			{
				bool was = EngineLoop.buildingAsset;
				EngineLoop.buildingAsset = false;
				try { copy = CopyTree(source, map); }
				finally { EngineLoop.buildingAsset = was; }
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component from && !(from is Transform))
						CopyFields(from, pair.Value, map);
			});
			copy.name = source.name + "(Clone)";
			EngineLoop.Refresh(copy);
			return original is Component ? map[original] : copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.m_active = source.m_active;
			go.layer = source.layer;
			go.tag = source.tag;
			// Only local position and scale are copied, both here and for each child below, and no
			// rotation is carried over, unlike Unity's Instantiate, whose copy keeps the
			// original's rotation.
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component made = go.AddComponent(c.GetType());
				if (c is Behaviour b) ((Behaviour)made).enabled = b.enabled;
				map[c] = made;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parent = go.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localScale = child.localScale;
			}
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object value;
					if (TryCopy(f.GetValue(from), f.FieldType, map, out value)) f.SetValue(to, value);
				}
		}

		static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, out object result)
		{
			result = null;
			if (typeof(Delegate).IsAssignableFrom(type)) return false;
			// A null field of a [Serializable] class is copied as null here, whereas Unity's
			// serializer never keeps such a field null and gives the copy a new instance of the
			// class.
			if (value == null) return type.IsClass && (typeof(Object).IsAssignableFrom(type) || Serializable(type));
			if (value is Object o)
			{
				Object mapped;
				result = map.TryGetValue(o, out mapped) ? mapped : o;
				return true;
			}
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType)
			{
				result = value;
				return true;
			}
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				Array source = (Array)value;
				Array copy = Array.CreateInstance(element, source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object item;
					if (!TryCopy(source.GetValue(i), element, map, out item)) return false;
					copy.SetValue(item, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object copied;
					if (!TryCopy(item, element, map, out copied)) return false;
					copy.Add(copied);
				}
				result = copy;
				return true;
			}
			if (Serializable(type))
			{
				object copy = Activator.CreateInstance(type);
				CopyFields(value, copy, map);
				result = copy;
				return true;
			}
			return false;
		}

		static bool Serializable(Type type)
		{
			return type.IsClass && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && !typeof(IEnumerable).IsAssignableFrom(type);
		}
	}
}
