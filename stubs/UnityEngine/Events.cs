// Stand-in for UnityEngine.Events (UnityEvent with runtime and persistent, inspector-wired listeners).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

	/// <summary>
	/// Only two of Unity's listener modes exist here, so a call wired with a fixed int, float,
	/// string, bool or object argument can't be stored or invoked.
	/// </summary>
	internal enum PersistentListenerMode { EventDefined = 0, Void = 1 }

	// One inspector-wired call: a target object and a method name, as a scene file stores it.
	[Serializable]
	internal class PersistentCall
	{
		[SerializeField] internal Object m_Target;
		[SerializeField] internal string m_MethodName;
		[SerializeField] internal PersistentListenerMode m_Mode;
		[SerializeField] internal UnityEventCallState m_CallState = UnityEventCallState.RuntimeOnly;

		internal Delegate GetDelegate(Type eventDefined, Type[] args)
		{
			bool isVoid = m_Mode == PersistentListenerMode.Void;
			MethodInfo method = m_Target.GetType().GetMethod(m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, isVoid ? Type.EmptyTypes : args, null);
			return Delegate.CreateDelegate(isVoid ? typeof(UnityAction) : eventDefined, m_Target, method);
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		[NonSerialized] private List<Delegate> m_Calls = new List<Delegate>();

		private List<Delegate> Calls { get { return m_Calls ?? (m_Calls = new List<Delegate>()); } }

		public int GetPersistentEventCount()
		{
			return m_PersistentCalls.Count;
		}

		public void SetPersistentListenerState(int index, UnityEventCallState state)
		{
			m_PersistentCalls[index].m_CallState = state;
		}

		/// <summary>Wires a call to a method with no argument, as UnityEditor.Events.UnityEventTools.AddVoidPersistentListener does.</summary>
		public void AddVoidPersistentListener(UnityAction call)
		{
			AddPersistent(call, PersistentListenerMode.Void);
		}

		internal void AddPersistent(Delegate call, PersistentListenerMode mode)
		{
			Object target = call.Target as Object;
			if (target == null || call.Method.IsStatic)
			{
				throw new ArgumentException("Could not register callback " + call.Method.Name + ": the target must be a UnityEngine.Object.");
			}
			m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = call.Method.Name, m_Mode = mode });
		}

		protected void AddCall(Delegate call)
		{
			Calls.Add(call);
		}

		protected void RemoveCall(Delegate call)
		{
			Calls.RemoveAll(c => c.Equals(call));
		}

		// Persistent calls that are on and whose target still lives, then the runtime listeners.
		protected List<Delegate> PrepareInvoke(Type eventDefined, Type[] args)
		{
			List<Delegate> list = new List<Delegate>();
			foreach (PersistentCall p in m_PersistentCalls)
			{
				if (p.m_CallState != UnityEventCallState.Off && p.m_Target != null && !string.IsNullOrEmpty(p.m_MethodName))
				{
					list.Add(p.GetDelegate(eventDefined, args));
				}
			}
			list.AddRange(Calls);
			return list;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction call)
		{
			RemoveCall(call);
		}

		/// <summary>Wires an inspector call, as UnityEditor.Events.UnityEventTools.AddPersistentListener does.</summary>
		public void AddPersistentListener(UnityAction call)
		{
			AddPersistent(call, PersistentListenerMode.Void);
		}

		public void Invoke()
		{
			foreach (Delegate d in PrepareInvoke(typeof(UnityAction), Type.EmptyTypes))
			{
				((UnityAction)d)();
			}
		}
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddCall(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			RemoveCall(call);
		}

		/// <summary>Wires an inspector call given the event's argument, as UnityEditor.Events.UnityEventTools.AddPersistentListener does.</summary>
		public void AddPersistentListener(UnityAction<T0> call)
		{
			AddPersistent(call, PersistentListenerMode.EventDefined);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in PrepareInvoke(typeof(UnityAction<T0>), new[] { typeof(T0) }))
			{
				if (d is UnityAction<T0> a)
				{
					a(arg0);
				}
				else
				{
					((UnityAction)d)();
				}
			}
		}
	}
}
