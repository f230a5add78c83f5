// Stands in for Unity's engine: the serialized-field copy behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // IsNotSerialized and TypeAttributes.Serializable read [NonSerialized]/[Serializable]

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original as GameObject ?? (original as Component)?.go;
			Object copy;
			if (root == null)
			{
				if (original is ScriptableObject)
				{
					copy = (Object)Activator.CreateInstance(original.GetType(), true);
					CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
				}
				else
					copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				if (copy is ScriptableObject) { Host.Send(copy, "Awake"); Host.Send(copy, "OnEnable"); }
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = Copy(root, map);
			clone.name = root.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
			Transform t = clone.transform;
			// Given a parent, the clone keeps the transform values copied from the original and
			// any position or rotation passed is ignored; Unity's overloads that take both put the
			// clone at the given world position.
			if (parent != null)
			{
				t.parentValue = parent;
				parent.children.Add(t);
			}
			else
			{
				t.position = position ?? root.transform.position;
				t.rotation = rotation ?? root.transform.rotation;
			}
			Host.Propagate(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(g.name) { tag = g.tag, activeSelfValue = g.activeSelfValue };
			map[g] = c;
			map[g.transform] = c.transform;
			foreach (Component comp in g.components) if (!(comp is Transform) && !comp.destroyed) map[comp] = c.Attach(comp.GetType());
			foreach (Transform child in g.transform.children)
			{
				Transform ct = Copy(child.go, map).transform;
				ct.parentValue = c.transform;
				c.transform.children.Add(ct);
			}
			return c;
		}

		// Copies what Unity serializes: public or [SerializeField] fields of game types, every field of engine types.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && CanSerialize(f.FieldType) && (t.Assembly == engine || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))))
						f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static bool CanSerialize(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly || t.IsAbstract || t.IsInterface) return false;
			return t.Assembly == engine || (t.Attributes & TypeAttributes.Serializable) != 0;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (depth > 10) return null;
			if (v is Array a)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (v is IList l)
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in l) r.Add(CopyValue(e, map, depth + 1));
				return r;
			}
			object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, c, map, depth + 1);
			return c;
		}
	}
}
