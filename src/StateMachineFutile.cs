using System;
using UnityEngine;

/// <summary>
/// Futile container with a state machine. Setting currentState runs &lt;Old&gt;_ExitState and &lt;New&gt;_EnterState;
/// &lt;State&gt;_Update runs each frame and &lt;State&gt;_FixedUpdate each fixed step while the node is on a stage.
/// </summary>
public class StateMachineFutile : FContainer
{
	private StateHandlers mStates;
	private GameObject mGizmoObject;

	public StateMachineFutile()
	{
		mStates = new StateHandlers(this);
		ListenForUpdate(Update);
		ListenForFixedUpdate(FixedUpdate);
	}

	/// <summary>
	/// A value of any enum, so one object may mix state enums; compare it with Equals.
	/// </summary>
	public Enum currentState
	{
		get { return mStates.current; }
		set { mStates.Change(value); }
	}

	/// <summary>
	/// A transform at the node's global position, for gizmos.
	/// </summary>
	public Transform transform
	{
		get
		{
			if (mGizmoObject == null)
			{
				mGizmoObject = new GameObject(GetType().Name);
			}
			mGizmoObject.transform.position = LocalToGlobal(Vector2.zero);
			return mGizmoObject.transform;
		}
	}

	private void Update()
	{
		mStates.Run("Update");
	}

	protected virtual void FixedUpdate()
	{
		mStates.Run("FixedUpdate");
	}
}
