/*
 * Shows a row of buttons for a depot, one per ice type, each with that type's ice head sprite.
 * Clicking a button calls SwitchIceType on the depot and hides the row. SetActive shows or hides
 * the row by setting scales to 1 or 0.
 */
using System;

using UnityEngine;

/// <summary>
/// Ice type switcher.
/// </summary>
public class IceTypeSwitcher : FContainer
{
	// Depot.
	private Depot mDepot;
	
	// Buttons.
	private FButton[] mButtons;
	
	private FSprite mSprite;

	public IceTypeSwitcher(Depot depot)
	{
		mDepot = depot;
		
		int numIceTypes = new System.Collections.Generic.HashSet<Ice.Type>((Ice.Type[])Enum.GetValues(typeof(Ice.Type))).Count;
		
		mButtons = new FButton[numIceTypes];
		
		// Set up all the buttons.
		for (int i = 0; i < numIceTypes; ++i)
		{
			// The loop index is cast straight to an ice type.
			Ice.Type iceType = (Ice.Type)i;
			
			mButtons[i] = new FButton("gui/depot_switch");
			
			// Buttons are laid out 128 apart from right to left. With 3 types, 3/2 is 1 in integer
			// division, so x is 64, -64 and -192.
			float x = (-i) * 128 + numIceTypes / 2 * 128 - 64.0f;
			
			mButtons[i].SetPosition(new Vector2(x, 0.0f));
			mButtons[i].SignalRelease += ButtonClicked;
			mButtons[i].data = iceType;
			
			mSprite = new FSprite("ice_head_" + iceType.colorString());
			mButtons[i].AddChild(mSprite);
			
			AddChild(mButtons[i]);
		}
		
		SetActive(false);
	}
	
	public void ButtonClicked(FButton button)
	{
		mDepot.SwitchIceType ((Ice.Type)(int)button.data);
		
		SetActive(false);
	}
	
	public void SetActive(bool active)
	{
		for (int i = 0; i < mButtons.Length; ++i)
		{
			mButtons[i].scale = active ? 1.0f : 0.0f;
		}
	
		// Show/hide the ice sprite.
		mSprite.scale = active ? 1.0f : 0.0f;
	}
	
}
