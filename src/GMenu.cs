/*
 * Drives the in-game menu: Awake starts menu music and picks a taller orthographic view for narrow
 * screens, while the public handlers play a click, set Time.timeScale, show or hide the pause
 * panel, reload scenes and log taps.
 */
using UnityEngine;
using System.Collections;

public class GMenu : MonoBehaviour {
public static GMenu Instance;
	public GameObject[] panel;
	public AudioSource buttonClick;
	public AudioClip click;
	Camera cam ;
	public float screenAspect;
	float width;
	float heigth;
	public bool pause;
	void Awake () {
		Instance = this;

		Music.Instance.MusicMenu();

		cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		width = Screen.width;
		heigth = Screen.height;
		screenAspect = width / heigth;	
		// An aspect below 0.6, such as 1080 by 1920 at 0.5625, gets size 12.8.
		if (screenAspect < 0.6f){
			cam.orthographicSize = 12.8f;
		}
		else {
			cam.orthographicSize = 9.8f;	
		}
	}
	public void BClick () {
		buttonClick.PlayOneShot(click);
	}
	public void GoToMenu() {
		// Reset first, since timeScale survives scene loads.
		Time.timeScale = 1;
		BClick();
		Application.LoadLevel (0);
		LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu PW");		
	}
	public void Pause () {
		pause = true;
		BClick();
		Time.timeScale = 0;
		panel[0].SetActive(true);	
		LANRIDORFlurry.Instance.pSetEventStr("Tap Pause Button");
	}
	public void PauseOff () {
		BClick();
		Time.timeScale = 1;
		panel[0].SetActive(false);
		LANRIDORFlurry.Instance.pSetEventStr("Tap Resume PW");
		// pause clears 0.2 seconds after resuming; WaitForSeconds uses scaled time, so it runs
		// only now that timeScale is 1.
		StartCoroutine("paus");
	}
	IEnumerator paus () {
		yield return new WaitForSeconds(0.2f);
		pause = false;
	}
	public void Replay () {
		Time.timeScale = 1;
		BClick();	
		Application.LoadLevel (1);
		LANRIDORFlurry.Instance.pSetEventStr("Tap Replay PW");
	}
	public void GetMOney (){
		ShopControll.Instance.ChangeMoney(5000);
	}
	public void Cleare (){
		PlayerPrefs.DeleteAll();
		Application.LoadLevel(1);
	}
	public void OpenLevel () {
		PlayerPrefs.SetInt("level",47);
		Application.LoadLevel(1);
	}
}
