// Stand-in for the Unity engine: the base of every engine object, with Unity's lifetime rules
// (a destroyed object compares equal to null) and Instantiate. Written from the game's callers.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		/// <summary>
		/// The name stays readable after destruction here; in Unity, reading it from a destroyed
		/// object throws a MissingReferenceException.
		/// </summary>
		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal static bool IsAlive(Object o)
		{
			return (object)o != null && !o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !IsAlive(a), bNull = !IsAlive(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : other == null && !IsAlive(this);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsAlive(obj))
				Host.QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsAlive(obj))
				Host.DestroyNow(obj);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Copier.Instantiate(original, position, rotation);
		}

		public static T FindObjectOfType<T>() where T : Component
		{
			List<T> all = Host.Active<T>();
			return all.Count > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Host.Active<T>().ToArray();
		}
	}
}
