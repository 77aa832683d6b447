/*
 * The lift body. It spins its two wheels from the speed GameControll pushes each frame and reports
 * a ground crash, or entering and leaving a floor's dovod trigger, to GameControll. It also keeps
 * the list of riding passengers and displays the free seats, which passengers take and give back.
 */
using UnityEngine;
using System.Collections.Generic;

public class LiftControll : MonoBehaviour {

	public static LiftControll Instance;
	public Sprite crachSprite;
	public SpriteRenderer lift;
	public Transform[] wheel;

	public float speed;

	public List<GameObject> liftPlayer;

	public int playerLimit;
	public int curPlayer;
	public GameObject pass;

	void Start () {
		Instance = this;
		// Capacity is 2 plus upgrade[0], and the display counts free seats, so it starts full at
		// playerLimit.
		playerLimit = 2 + GameControll.Instance.upgrade[0];
		curPlayer = playerLimit;
		pass.GetComponent<MeshRenderer>().sortingOrder = 4;
		pass.GetComponent<TextMesh>().text = playerLimit.ToString();
	}

	void Update () {
		// The wheels stand still inside ±0.1, the same dead zone GameControll's braking snaps to
		// zero.
		if (speed > 0.1f || speed < -0.1f) {
			wheel[0].Rotate(Vector3.forward * speed * 50 * Time.deltaTime);
			wheel[1].Rotate(Vector3.forward * speed * 50 * Time.deltaTime);
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.gameObject.tag == "ground") {
			AudioControll.Instance.SoundPlay(0);
			lift.sprite = crachSprite;
			CamJoltBihavior.instance.Jolt(true);
			GameControll.Instance.Crash();
		}
		if(col.gameObject.tag == "dovod") {
			// The dovod collider sits under the floor object, so its parent is passed as the
			// floor.
			GameControll.Instance.DovodOn(col.gameObject.transform.parent.gameObject);
		}
	}

	void OnTriggerExit2D (Collider2D col) {
		if (col.gameObject.tag == "dovod") {
			GameControll.Instance.DovodOff();
		}
	}

	public void Exit(int f) {
		// Every rider is asked; each one leaves only if f matches its own target floor.
		if (liftPlayer.Count > 0) {
			for (int i = 0; i < liftPlayer.Count; i++) {
				liftPlayer[i].GetComponent<PlayerControll>().ExitLift(f);
			}
		}
	}

	public void AddList(GameObject obj) {
		liftPlayer.Add(obj);
	}

	public void CleareList (GameObject obj) {
		for (int i = 0; i < liftPlayer.Count; i++) {
			if(liftPlayer[i] == obj) {
				liftPlayer.Remove(liftPlayer[i]);
			}
		}
	}

	public void playerPlus() {
		// playerPlus and playerMinus keep the free-seat count between 0 and playerLimit.
		if (curPlayer < playerLimit) {
			curPlayer++;
			pass.GetComponent<TextMesh>().text = curPlayer.ToString();
		}
	}

	public void playerMinus() {
		if (curPlayer > 0) {
			curPlayer--;
			pass.GetComponent<TextMesh>().text = curPlayer.ToString();
		}
	}
}
