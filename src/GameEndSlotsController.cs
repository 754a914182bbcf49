using System;
using UnityEngine;

/// <summary>
/// The coin offers on the finish screen: free money, a video, a Facebook share and a Facebook invite. Each offer's
/// button calls a GameInterfaceController Finished_* handler through its UIButtonMessage, and pays the coins given
/// to SetSlots.
/// </summary>
public class GameEndSlotsController : MonoBehaviour
{
	/// <summary>
	/// One coin offer: its button and the label that shows its coins.
	/// </summary>
	[Serializable]
	public class SlotDefinition
	{
		public GameObject button;
		public UILabel amountLabel;

		private int mAmount;

		/// <summary>
		/// An offer worth nothing stays hidden.
		/// </summary>
		public void Show(int amount)
		{
			mAmount = amount;
			amountLabel.text = "+" + amount;
			button.SetActive(amount > 0);
		}

		/// <summary>
		/// The coins this offer pays. GameInterfaceController asks only when it pays out, so asking spends the
		/// offer: its button goes away and each offer pays once a level.
		/// </summary>
		public int GetAmount()
		{
			button.SetActive(false);
			return mAmount;
		}
	}

	public SlotDefinition freeMoneyDefinition = new SlotDefinition();
	public SlotDefinition videoDefinition = new SlotDefinition();
	public SlotDefinition facebookShareDefinition = new SlotDefinition();
	public SlotDefinition facebookInviteDefinition = new SlotDefinition();

	private SlotDefinition[] mDefinitions;

	/// <summary>
	/// Hides every offer until SetSlots gives it a value.
	/// </summary>
	public void Init()
	{
		mDefinitions = new SlotDefinition[] { freeMoneyDefinition, videoDefinition, facebookShareDefinition, facebookInviteDefinition };
		for (int i = 0; i < mDefinitions.Length; i++)
		{
			mDefinitions[i].button.SetActive(false);
		}
	}

	/// <summary>
	/// Slots come from the level's score (a tenth of it, rounded up to tens); each offer pays that many coins.
	/// </summary>
	public void SetSlots(int slots)
	{
		for (int i = 0; i < mDefinitions.Length; i++)
		{
			mDefinitions[i].Show(slots);
		}
	}
}
