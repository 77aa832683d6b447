/*
 * Holds the persistent meta game. Money, each upgrade's level and the highest unlocked level are
 * loaded from PlayerPrefs in Awake and saved when they change. An upgrade costs cenaInt at its
 * current level, up to level 10, and the buy panels are tinted by whether that price is
 * affordable. StartLvl instantiates the level prefab with its size and swaps panels. Win and Lose
 * each flag themselves at once and, half a second later, show the result only if the other has not
 * been started; EndScore then counts the reward up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShopControll : MonoBehaviour {

	public static ShopControll Instance;

	public GameObject[] panel;

	public int money;
	public Text Money;

	public int[] cenaInt;

	public Text[] CenaText;

	public int[] upgradeInt;

	public Slider[] upgradeSlider;

	public int allLevel;
	public int level;
	public Scrollbar scroll;

	GameObject curLevel;
	public GameObject levelPrefab;

	public GameObject nextButton;
	public Image finPanel;
	public Sprite[] finPanelSprite;
	public Text[] finalMoneys;
	public int animValue;
	public int finalMoney;
	bool lose;
	bool win;

	public Image[] buyPanel;
	public Sprite[] buyPanelSprite;

	void Awake() {
		Instance = this;
		money = PlayerPrefs.GetInt("money", 0);
		Money.text = money.ToString();
		for(int i = 0; i < upgradeInt.Length; i++) {
			upgradeInt[i] = PlayerPrefs.GetInt("upgrade" + i.ToString(), 0);
			// Level 10 is the cap, so the price label's parent is hidden; below that, cenaInt is
			// read at indexes 0 to 9.
			if (upgradeInt[i] == 10) {
				CenaText[i].gameObject.transform.parent.gameObject.SetActive(false);
			} else {
				CenaText[i].text = cenaInt[upgradeInt[i]].ToString();
			}
			upgradeSlider[i].value = upgradeInt[i] / 10f;
		}
		allLevel = PlayerPrefs.GetInt("level", 0);
		scroll.value = 0;
		BuyPanelColor();
	}

	void Start () {

	}

	public void ChangeMoney(int i) {
		money += i;
		Money.text = money.ToString();
		PlayerPrefs.SetInt("money", money);
		BuyPanelColor();
	}

	public void BuyUpgrade(int i) {
		// The price charged after the increment is cenaInt[new level - 1], the same one checked
		// here: at level 2 it pays cenaInt[2], rises to 3 and shows cenaInt[3].
		if(money >= cenaInt[upgradeInt[i]]) {
			AudioControll.Instance.SoundPlay(2);
			upgradeInt[i]++;
			if (upgradeInt[i] < 10) {
				ChangeMoney(cenaInt[upgradeInt[i] - 1] * -1);
				CenaText[i].text = cenaInt[upgradeInt[i]].ToString();
			} else {
				ChangeMoney(cenaInt[upgradeInt[i] - 1] * -1);
				CenaText[i].gameObject.transform.parent.gameObject.SetActive(false);
			}
			upgradeSlider[i].value = upgradeInt[i] / 10f;
			PlayerPrefs.SetInt("upgrade" + i.ToString(), upgradeInt[i]);
            BuyPanelColor();
            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Upgrade", (i + 1).ToString());
		}
	}

    void BuyPanelColor() {
        for (int i = 0; i < buyPanel.Length; i++) {
            // Sprite 0 marks an affordable upgrade and sprite 1 one that is not.
            if (money >= cenaInt[upgradeInt[i]]) {
                buyPanel[i].sprite = buyPanelSprite[0];
            } else {
                buyPanel[i].sprite = buyPanelSprite[1];
            }
        }
    }

	public void ShopNext() {
		GMenu.Instance.BClick();
		panel[2].SetActive(false);
		panel[3].SetActive(true);
		ScrollUp();
	}
	void ScrollUp() {
		// Steps by 0.1 until reaching allLevel / 47 or the end at 1, then steps back once unless
		// near the end. E.g. allLevel 10 goes 0.3, then 0.2.
		if(scroll.value < allLevel / 47f && scroll.value < 1) {
			scroll.value += 0.1f;
			ScrollUp();
		} else if (allLevel / 47f < 0.9f){
			scroll.value -= 0.1f;
		}
	}

	public void LevelBack() {
		GMenu.Instance.BClick();
		panel[3].SetActive(false);
		panel[2].SetActive(true);
	}

	public void NextLevel() {
        LANRIDORFlurry.Instance.pSetEventStr("Play Next Level");
        GMenu.Instance.BClick();
		Destroy(curLevel);
		panel[4].SetActive(false);
		// level is the 0-based index, the same one LevelControll passes in.
		level += 1;
		StartLvl(level);
	}

	public void RestartLevel() {
        LANRIDORFlurry.Instance.pSetEventStr("Restart GM");
        GMenu.Instance.BClick();
		Destroy(curLevel);
        panel[4].SetActive(false);
        panel[5].SetActive(false);
        StartLvl(level);
	}

	public void StartLvl (int i) {
        LANRIDORFlurry.Instance.pSetEventKeyVal("Play Level", (i + 1).ToString());
        lose = false;
		win = false;
        GMenu.Instance.BClick();
		Music.Instance.MusicGame();
		// Time scale is reset to 1 in case an earlier screen changed it.
		Time.timeScale = 1;
		level = i;
		curLevel = Instantiate(levelPrefab, new Vector2(0, 0), transform.rotation);
		// count is how many floor elements SpawnControll stacks, so level index i adds i elements.
		curLevel.GetComponent<SpawnControll>().count = level;
		GameControll.Instance.level = level;
		panel[0].SetActive(false);
		panel[1].SetActive(true);
	}

	public IEnumerator Win (int mon) {
		int lv = PlayerPrefs.GetInt("level", 0);
		// The unlock is saved only when this level was the highest reached so far.
		if (lv <= level) {
			PlayerPrefs.SetInt("level", level + 1);
		}
		win = true;
		yield return new WaitForSeconds(0.5f);
		if(lose == false) {
			LoseWin("YOU WIN");
			AudioControll.Instance.LoseWin(0);
			panel[4].SetActive(true);
			nextButton.SetActive(true);
			finPanel.sprite = finPanelSprite[0];
			finalMoney = mon;
			StartCoroutine("EndScore", 0);
			// The saved money already includes the reward; the in-memory money is raised later, in
			// EndScore.
			PlayerPrefs.SetInt("money", money + finalMoney);
            LANRIDORFlurry.Instance.pSetEventStr("Win");
		}
	}

	public void LoseWin(string name) {
		finalMoneys[2].text = name;
	}

	public IEnumerator Lose(int mon){
		lose = true;
		yield return new WaitForSeconds(0.5f);
		if(win == false) {
			AudioControll.Instance.LoseWin(1);
			panel[4].SetActive(true);
			nextButton.SetActive(false);
			finPanel.sprite = finPanelSprite[1];
			finalMoney = mon;
			StartCoroutine("EndScore", 0);
			PlayerPrefs.SetInt("money", money + finalMoney);
            LANRIDORFlurry.Instance.pSetEventStr("Lose");
		}
	}

	/// <summary>
	/// Steps the shown reward by animValue every 0.01 real seconds, which keeps counting while time
	/// scale is 0. With animValue 5 and a reward of 12 it shows 0, 5, 10 and 15, then clamps to 12.
	/// </summary>
	IEnumerator EndScore(int value) {
		finalMoneys[0].text = value.ToString();
		finalMoneys[1].text = money.ToString();
		yield return new WaitForSecondsRealtime(0.01f);
		if(value < finalMoney) {
			value += animValue;
			finalMoneys[0].text = value.ToString();
			StartCoroutine(EndScore(value));
		} else {
			value = finalMoney;
			finalMoneys[0].text = value.ToString();
			// The total animation starts from the old money, and money is raised on the next line,
			// so it counts up to the new total.
			StartCoroutine(AllScoreAnimation(money));
			money += finalMoney;
			StopCoroutine("EndScore");
		}
	}
	IEnumerator AllScoreAnimation(int value) {
		finalMoneys[1].text = value.ToString();
		yield return new WaitForSecondsRealtime(0.01f);
		if(value < money) {
			value += animValue;
			StartCoroutine(AllScoreAnimation(value));
		} else {
			value = money;
			finalMoneys[1].text = value.ToString();
			StopCoroutine("AllScoreAnimation");
		}
	}
}
