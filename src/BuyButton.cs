using UnityEngine;

/// <summary>
/// Parts of a store card's buy button. Button writes the price and hides the coin and background
/// once nothing more can be bought.
/// </summary>
public class BuyButton : MonoBehaviour {

	public UILabel price;
	public UISprite coin;
	public GameObject background;
}
