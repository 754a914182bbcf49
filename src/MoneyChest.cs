/*
 * Chest pickup that pays coins when activated. The static counter rises with each chest built and
 * falls with each activation, and Town resets it to zero for each level.
 */
using System.Xml.XPath;
using SimpleJSON;

public class MoneyChest: Pickup
{
	public static int outstandingLevelEndPickups = 0;

	private GSpineSprite spineSprite;

	public MoneyChest(Tile tile) : base(tile)
	{
		outstandingLevelEndPickups++;
		spineSprite = new GSpineSprite("chest");
		spineSprite.color = UnityEngine.Color.gray;
		AddChild(spineSprite);
		spineSprite.SetPosition(new UnityEngine.Vector2(0.0f, -(Tile.TILE_SIZE/2.0f) * 0.6f));
		spineSprite.Play("idle", true);
		
		if (mTile.truck != null)
		{
			DrivenOver(mTile.truck);
		}
	}
	public override void Activate()
	{
		Payment payment = mTile.payment;
		
		if (payment == null)
		{
			payment = new Payment(mTile);
		}
		
		// Coins are the integer part of coinsPerIce, halved with rounding down in Collect, so 5
		// gives 2.
		int coins = (int) Payment.coinsPerIce;

		if (mTile.town.state == Town.State.Collect)
		{
			coins /= 2;
		}

		payment.Spawn(coins);
		outstandingLevelEndPickups--;

		base.Activate();
	}
}
