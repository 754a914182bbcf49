using System;
using UnityEngine;

/// <summary>
/// Sits on an NGUI button and raises SignalClick when NGUI delivers a click to it.
/// </summary>
public class SignalButton : MonoBehaviour
{
	public event Action SignalClick;

	private void OnClick()
	{
		if (SignalClick != null)
		{
			SignalClick();
		}
	}
}
