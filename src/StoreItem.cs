/*
 * Holds references to the parts of one store card, which StoreGUI fills in and positions.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour {

	public UILabel name;
	public UILabel description;
	public UILabel adRemovalNotice;
	public UISprite sprite;
	public UISprite background;
	public UISprite popular;
	public BuyButton buyButton;
	public Button button;
	public UISprite road;
	public UISprite bonusSprite;
	public UILabel bonusLabel;
}
