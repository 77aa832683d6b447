/*
 * The main menu starts menu music and plays a click for each button. It toggles between panels[0]
 * and panels[1] for the license view and loads scene index 1 to play.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
    public static Menu Instance;

    public AudioSource buttonClick;
    public AudioClip click;
    public GameObject[] panels;

	void Start () {
		Music.Instance.MusicMenu();
	}
	public void BClick () {
		buttonClick.PlayOneShot(click);
	}

	public void License() {
		BClick();
		if (panels[1].active == false) {
			panels[0].SetActive(false);
			panels[1].SetActive(true);
		} else {
			panels[1].SetActive(false);
			panels[0].SetActive(true);
		}
	}

	public void PlayLevel() {
		BClick();
		Application.LoadLevel(1);
	}
}
