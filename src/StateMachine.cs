using System;
using System.Collections.Generic;

/// <summary>
/// Finite state machine. Each Update tests the transitions in the order they were added and takes
/// the first whose source matches and whose condition holds: the current state's exit action runs,
/// then the target's enter action. A transition added without a source applies from any state
/// except its own target (a state whose condition stays true, as the cinematic music's does, is
/// not entered again every frame); one with a source may lead back to that same state, which runs
/// its enter action again.
/// </summary>
public class StateMachine
{
	private class Transition
	{
		public ActionState From;
		public ActionState To;
		public Func<bool> Condition;
	}

	public string Name;
	public ActionState CurrentState;

	private List<Transition> _transitions = new List<Transition>();

	public StateMachine(string name)
	{
		Name = name;
	}

	public ActionState AddActionState(string name, Action onEnter, Action onUpdate, Action onExit)
	{
		return new ActionState(name, onEnter, onUpdate, onExit);
	}

	public void AddTransition(ActionState from, ActionState to, Func<bool> condition)
	{
		_transitions.Add(new Transition { From = from, To = to, Condition = condition });
	}

	public void AddTransition(ActionState to, Func<bool> condition)
	{
		AddTransition(null, to, condition);
	}

	public void Update()
	{
		foreach (Transition transition in _transitions)
		{
			bool fromMatches = transition.From == null ? transition.To != CurrentState : transition.From == CurrentState;
			if (fromMatches && transition.Condition())
			{
				if (CurrentState.OnExit != null)
				{
					CurrentState.OnExit();
				}
				CurrentState = transition.To;
				if (CurrentState.OnEnter != null)
				{
					CurrentState.OnEnter();
				}
				break;
			}
		}

		if (CurrentState.OnUpdate != null)
		{
			CurrentState.OnUpdate();
		}
	}
}
