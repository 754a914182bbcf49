using System;
using UnityEngine;

/// <summary>
/// The coin offers on the finish screen: free money, a video, a Facebook share and a Facebook invite. Each offer's
/// button calls a GameInterfaceController Finished_* handler through its UIButtonMessage, and the coins it pays
/// follow the score-based number given to SetSlots.
/// </summary>
public class GameEndSlotsController : MonoBehaviour
{
	/// <summary>
	/// One coin offer: its button, the label that shows its coins, and the coins it pays per slot.
	/// </summary>
	[Serializable]
	public class SlotDefinition
	{
		public GameObject button;
		public UILabel amountLabel;
		public int coinsPerSlot;

		private int mSlots;

		public SlotDefinition(int coinsPerSlot)
		{
			this.coinsPerSlot = coinsPerSlot;
		}

		/// <summary>
		/// An offer worth nothing stays hidden.
		/// </summary>
		public void Show(int slots)
		{
			mSlots = slots;
			amountLabel.text = "+" + (slots * coinsPerSlot);
			button.SetActive(slots > 0);
		}

		/// <summary>
		/// The coins this offer pays. GameInterfaceController asks only when it pays out, so asking spends the
		/// offer: its button goes away and each offer pays once a level.
		/// </summary>
		public int GetAmount()
		{
			button.SetActive(false);
			return mSlots * coinsPerSlot;
		}
	}

	public SlotDefinition freeMoneyDefinition = new SlotDefinition(1);
	public SlotDefinition videoDefinition = new SlotDefinition(2);
	public SlotDefinition facebookShareDefinition = new SlotDefinition(3);
	public SlotDefinition facebookInviteDefinition = new SlotDefinition(5);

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
	/// Slots come from the level's score (a tenth of it, rounded up to tens), so 30 slots make the free money 30
	/// coins and a Facebook invite 150.
	/// </summary>
	public void SetSlots(int slots)
	{
		for (int i = 0; i < mDefinitions.Length; i++)
		{
			mDefinitions[i].Show(slots);
		}
	}
}
