using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MonoBehaviour with a state machine, base of the screen controllers. Setting currentState runs &lt;Old&gt;_ExitState
/// and &lt;New&gt;_EnterState; &lt;State&gt;_Update runs from Update and &lt;State&gt;_FixedUpdate from FixedUpdate, so the
/// latter stops while Time.timeScale is 0.
/// </summary>
public class StateMachineBehaviourGUI : MonoBehaviour
{
	private StateHandlers mStates;

	protected void Awake()
	{
		mStates = new StateHandlers(this);
		OnAwake();
	}

	/// <summary>
	/// Called from Awake, once the state machine is ready.
	/// </summary>
	protected virtual void OnAwake()
	{
	}

	protected void Update()
	{
		mStates.Run("Update");
	}

	protected void FixedUpdate()
	{
		mStates.Run("FixedUpdate");
	}

	/// <summary>
	/// A value of the subclass's state enum; null before the first state is set. Compare it with Equals.
	/// </summary>
	public Enum currentState
	{
		get { return mStates.current; }
		set { mStates.Change(value); }
	}

	/// <summary>
	/// Each button's click runs its action, but only while the machine is in the given state.
	/// </summary>
	protected void AddButtonConnections(Enum state, Dictionary<SignalButton, Action> connections)
	{
		foreach (KeyValuePair<SignalButton, Action> connection in connections)
		{
			Action action = connection.Value;
			connection.Key.SignalClick += () => {
				if (state.Equals(currentState))
				{
					action();
				}
			};
		}
	}
}
