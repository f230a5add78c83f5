using System;

/// <summary>
/// A named state of a StateMachine with the actions run when it is entered, on each update while
/// it is current, and when it is left. Any of them may be null.
/// </summary>
public class ActionState
{
	public string Name;
	public Action OnEnter;
	public Action OnUpdate;
	public Action OnExit;

	public ActionState(string name, Action onEnter, Action onUpdate, Action onExit)
	{
		Name = name;
		OnEnter = onEnter;
		OnUpdate = onUpdate;
		OnExit = onExit;
	}
}
