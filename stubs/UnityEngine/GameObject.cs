// Stands in for Unity's engine: UnityEngine.GameObject (components, activation, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, dontDestroy, prefab;
		readonly RectTransform _transform;

		/// <summary>
		/// Any string is accepted as a tag here. Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform as its transform, so GetComponent<RectTransform>()
			// finds one on any object. In Unity a plain GameObject has only a Transform, and that
			// lookup gives null.
			_transform = new RectTransform();
			_transform.go = this;
			components.Add(_transform);
			Host.objects.Add(this);
			Host.comps.Add(_transform);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy
		{
			get { return activeSelfValue && (_transform.parentValue == null || _transform.parentValue.go.activeInHierarchy); }
		}

		internal GameObject Root { get { Transform t = _transform; while (t.parentValue != null) t = t.parentValue; return t.go; } }
		internal bool IsPrefab { get { return Root.prefab; } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			Host.Propagate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = Attach(componentType);
			if (c is MonoBehaviour mb) Host.Refresh(mb);
			return c;
		}

		// Creates and attaches a component without sending it any message.
		internal Component Attach(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			Host.comps.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T t && !c.destroyed) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T t && !c.destroyed) list.Add(t);
			foreach (Transform child in go._transform.children) Collect(child.go, includeInactive, list);
		}

		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour) found |= Host.Send(c, methodName);
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Broadcast(this, methodName) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// Unity sends to active objects only.
		static bool Broadcast(GameObject go, string methodName)
		{
			if (!go.activeInHierarchy) return false;
			bool found = false;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) found |= Host.Send(c, methodName);
			foreach (Transform child in go._transform.children.ToArray()) found |= Broadcast(child.go, methodName);
			return found;
		}

		// Finds an active object by name, or by path "a/b" from a root.
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Host.objects)
			{
				if (go.destroyed || go.IsPrefab || go.name != parts[0] || (parts.Length > 1 && go._transform.parentValue != null)) continue;
				Transform t = parts.Length > 1 ? go._transform.Find(name.TrimStart('/').Substring(parts[0].Length + 1)) : go._transform;
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}
	}
}
