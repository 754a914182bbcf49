/*
 * Holds references to the parts of one store tab, which StoreGUI sizes and positions.
 */
using UnityEngine;

public class Tab : MonoBehaviour {

	public UISprite sprite;
	public UISprite background;
	public Button button;
	public UISprite point;
}
