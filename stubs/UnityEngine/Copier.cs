// Stand-in for the Unity engine: what Unity's serializer does for Instantiate and AddComponent.
// A copy takes the hierarchy's objects and components with their serialized fields (public, or
// of built-in components all plain fields); [Serializable] class values are copied deeply and
// references into the copied hierarchy point at the copies.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's serializer, a script copied here loses its private fields marked
	/// SerializeField, and a [Serializable] value keeps its actual type and subclass fields, where
	/// Unity cuts it down to the field's declared type.
	/// </summary>
	static class Copier
	{
		const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static Transform Root(Object original)
		{
			return original is GameObject go ? go.transform : ((Component)original).transform;
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			Transform root = Root(original);
			Transform copy = CopyTree(root, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component source && !(source is Transform))
				{
					Component target = (Component)pair.Value;
					CopyFields(source, target, source.GetType(), map);
					if (source is Behaviour behaviour)
						((Behaviour)target).enabled = behaviour.enabled;
					FillSerializable(target);
					target.OnCopied();
				}
			copy.position = position;
			copy.rotation = rotation;
			copy.name = root.name + "(Clone)";
			if (copy.gameObject.activeInHierarchy && !Host.Loading)
				foreach (Transform t in Tree(copy))
					if (t.gameObject.activeInHierarchy)
						foreach (Component c in t.gameObject.components.ToArray())
							if (c is MonoBehaviour mb && !mb.destroyed)
								Host.Wake(mb);
			return map[original];
		}

		static List<Transform> Tree(Transform t)
		{
			List<Transform> list = new List<Transform> { t };
			foreach (Transform child in t)
				list.AddRange(Tree(child));
			return list;
		}

		static Transform CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.gameObject.tag;
			go.layer = source.gameObject.layer;
			if (!source.gameObject.activeSelf)
				go.SetActive(false);
			if (parent != null)
				go.transform.parent = parent;
			go.transform.localPosition = source.localPosition;
			go.transform.localRotation = source.localRotation;
			go.transform.localScale = source.localScale;
			map[source.gameObject] = go;
			map[source] = go.transform;
			foreach (Component c in source.gameObject.components)
				if (!(c is Transform) && !c.destroyed)
					map[c] = go.AddRaw(c.GetType());
			foreach (Transform child in source)
				CopyTree(child, go.transform, map);
			return go.transform;
		}

		// Built-in components keep every plain field; scripts their public fields.
		static bool Serialized(FieldInfo f, bool builtIn)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(System.NonSerializedAttribute)) || typeof(System.Delegate).IsAssignableFrom(f.FieldType))
				return false;
			return builtIn || f.IsPublic;
		}

		static void CopyFields(object source, object target, System.Type type, Dictionary<Object, Object> map)
		{
			bool builtIn = type.Assembly == typeof(Object).Assembly;
			for (System.Type t = type; t != null && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!Serialized(f, builtIn || t.Assembly == typeof(Object).Assembly))
						continue;
					object value = f.GetValue(source);
					if (CopyValue(ref value, f.FieldType, map))
						f.SetValue(target, value);
				}
		}

		// Turns a value into its copy; false when the serializer would not keep it.
		static bool CopyValue(ref object value, System.Type type, Dictionary<Object, Object> map)
		{
			if (value == null)
				return type.IsArray || typeof(Object).IsAssignableFrom(type) || IsSerializableClass(type);
			if (value is Object obj)
			{
				if (map.TryGetValue(obj, out Object copy))
					value = copy;
				return true;
			}
			if (type.IsValueType || type.IsEnum || value is string)
				return true;
			if (value is System.Array array)
			{
				System.Type element = type.GetElementType();
				System.Array copy = System.Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item = array.GetValue(i);
					if (CopyValue(ref item, element, map))
						copy.SetValue(item, i);
				}
				value = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Type element = type.GetGenericArguments()[0];
				IList copy = (IList)System.Activator.CreateInstance(type);
				foreach (object original in (IList)value)
				{
					object item = original;
					if (CopyValue(ref item, element, map))
						copy.Add(item);
				}
				value = copy;
				return true;
			}
			if (IsSerializableClass(value.GetType()))
			{
				object copy = System.Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, value.GetType(), map);
				value = copy;
				return true;
			}
			return false;
		}

		static bool IsSerializableClass(System.Type type)
		{
			return type.IsClass && !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(System.SerializableAttribute), false) && type.GetConstructor(System.Type.EmptyTypes) != null;
		}

		// A null public field of a [Serializable] class type gets a new instance, as Unity does.
		internal static void FillSerializable(Component c)
		{
			if (c.GetType().Assembly == typeof(Object).Assembly)
				return;
			for (System.Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (f.IsPublic && !f.IsInitOnly && f.GetValue(c) == null && IsSerializableClass(f.FieldType))
						f.SetValue(c, System.Activator.CreateInstance(f.FieldType));
		}
	}
}
