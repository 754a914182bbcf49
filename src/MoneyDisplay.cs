/*
 * Shows an integer money value in the sibling UILabel, rewriting it on every assignment.
 */
using UnityEngine;

public class MoneyDisplay : MonoBehaviour {

	private int		_money;

	private UILabel label;

	public int money {
		get {
			return _money;
		}
		set {
			_money = value;
			label.text = ""+_money;
		}
	}

	void Start() {
		label = this.gameObject.GetComponent<UILabel>();
		money = 0;
	}

}
