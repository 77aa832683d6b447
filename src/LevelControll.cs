/*
 * A level-select button. It shows its 1-based number, unlocks when its index is at most
 * ShopControll.allLevel, and only when unlocked starts that level through the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelControll : MonoBehaviour {

	public Image panel;
	public Sprite panelColor;
	public Text Text;
	public Text number;
	public int name;
	bool open;
	public GameObject levelPref;

	void Start () {
		if (name <= ShopControll.Instance.allLevel) {
			Open();
		}
		number.text = (name + 1).ToString();
	}

	void Open() {
		open = true;
		panel.sprite = panelColor;
		Text.text = "START";
	}

	public void StartLevel () {
		if (open) {
			ShopControll.Instance.StartLvl(name);
		}
	}
}
