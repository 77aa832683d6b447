/*
 * Drives one passenger through flag-gated phases checked in Update. After MoveStart it walks
 * toward its spot, then Wait starts a patience timer whose bubble changes colour; if the timer
 * runs out, Back walks it away. EnterLift makes it walk into the stopped lift, and its trigger
 * with the Finish-tagged lift reparents it there. ExitLift sends it out when the stop matches its
 * target, and GetMoney pays at the edge. If the lift moves off mid-step, Drop slides it back to
 * startPos.
 */
using UnityEngine;

public class PlayerControll : MonoBehaviour {
	
	Animator anim;
	public float speed;

	GameObject lift;
	bool moveStart;

	float rand;

	int nide;

	Vector2  startPos;
	GameObject nideFloor;

	float wt;
	public float waitTimer;
	int colorStep = 6;

	public Color32[] waitColor;

	bool waitBool;
	bool moveBack;
	bool moveLift;
	bool vhod;
	bool liftEnter;
	bool exit;
	bool exitLift;
	bool drop;

	public bool end;

	Vector2 liftPos;

	public int nideIntFloor;
	// Use this for initialization
	void Start () {
		lift = GameObject.FindGameObjectWithTag("Finish");
		// Child 1 is the bubble showing the target floor; its text is drawn at sorting order 4 to
		// stay in front.
		nideFloor = gameObject.transform.GetChild(1).gameObject;
		nideFloor.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().sortingOrder = 4;
		NideFloor();
	}
	
	// Update is called once per frame
	void Update () {
		if (waitBool) {
			waitTimer -= Time.deltaTime;
			float t = waitTimer / wt;
			// colorStep starts at 6, so the colour steps down as the remaining share passes 0.9,
			// 0.75, … 0.15. waitColor needs at least 6 entries.
			if(t <= 0.15f * colorStep && colorStep > 0) {
				colorStep--;
				nideFloor.GetComponent<SpriteRenderer>().color = waitColor[colorStep];
			}
			if(waitTimer <= 0) {
				Back();
				waitBool = false;
			}
		}
		if(moveStart) {
			
			transform.Translate(Vector2.right * speed * Time.deltaTime);
			// rand is the integer -2 or -1 here, so the passenger stops 1 or 2 units right of its
			// floor's position.
			if(transform.position.x + rand <= gameObject.transform.parent.gameObject.transform.position.x) {
				Wait();
			}
		}
		if (vhod) {
			// The passenger walks only while the lift is stopped; if the lift leaves before the
			// trigger sets liftEnter, Drop sends it back.
			if(GameControll.Instance.stopLift == true && liftEnter == false) {
				transform.position = Vector2.MoveTowards(transform.position, new Vector2(lift.transform.position.x + rand, transform.position.y), 4 * Time.deltaTime);
			}else if (liftEnter) {				
				transform.position = Vector2.MoveTowards(transform.position, new Vector2(lift.transform.position.x + rand, transform.position.y), 4 * Time.deltaTime);
				// rand was redrawn in [-1, 1) by EnterLift, giving each rider its own spot; it
				// settles within 0.1 of it.
				if(transform.position.x <= lift.transform.position.x + (rand + 0.1f)) {
					StayLift();
				}
			} else if (liftEnter == false) {
				Drop();
			}
		}

		if(moveBack) {
			transform.Translate(Vector2.right * speed * Time.deltaTime);
		}

		if(exitLift == true) {
			if(GameControll.Instance.stopLift == true && end == false) {
				transform.Translate(Vector2.right * speed * Time.deltaTime);
				// The parent is still the lift, so local x 3.15 is measured from the lift;
				// reaching it counts as delivered.
				if(transform.localPosition.x >= 3.15f) {
					GetMoney();
				}
			} else if(GameControll.Instance.stopLift == false  && end == false) {
				// The lift moved while the rider was stepping out; because exit is set, Drop does
				// not restart the patience timer.
				Drop();
			} else if(end == true) {
				transform.Translate(Vector2.right * speed * Time.deltaTime);
			}

		}
		
		if(drop == true) {
			transform.localPosition = Vector2.MoveTowards(transform.localPosition, startPos, 8 * Time.deltaTime);
			// MoveTowards lands exactly on startPos, so the equality ends the slide.
			if(transform.localPosition.x == startPos.x) {
				drop = false;
			}
		}
	}

	void GetMoney() {
		LiftControll.Instance.playerPlus();
		liftEnter = false;
		transform.parent = null;
		nideFloor.SetActive(false);
		LiftControll.Instance.CleareList(gameObject);
		GameControll.Instance.GetLevelMoney(gameObject);
		// The three-second delay lets the end branch keep walking it off screen first.
		Destroy(gameObject, 3);
		end = true;
		// Proverka runs again now that a seat is free.
		GameControll.Instance.Proverka();
	}

	public void MoveStart() {
		anim = gameObject.transform.GetChild(0).gameObject.GetComponent<Animator>();
		rand = Random.Range(-2, 0);
		moveStart = true;
		anim.SetBool("move", true);
	}

	void Wait() {
		moveStart = false;
		anim.SetBool("move", false);
		startPos = transform.localPosition;
		// With upgrade[1] at 5, wait is 2, and with 3 floors the timer is 3 * 2 * 2 = 12 seconds;
		// at level 0 it falls back to 1, giving 6.
		float wait = 4 * (GameControll.Instance.upgrade[1] / 10f);
		if (wait == 0) {
			wait = 1;
		}
		waitTimer = SpawnControll.Instance.floors.Count * 2 * wait;
		wt = waitTimer;
		nideFloor.SetActive(true);
		waitBool = true;
		// Proverka lets it board at once if the lift is already stopped here.
		GameControll.Instance.Proverka();
	}
	void Back () {
		moveBack = true;
		nideFloor.SetActive(false);
		transform.rotation = Quaternion.Euler(0, 0, 0);
		transform.parent.GetComponent<FloorControll>().ClereList(gameObject);
		Destroy(gameObject, 3);
		anim.SetBool("move", true);
	}

	void Drop () {
		drop = true;
		vhod = false;
		if(exit == false) {
			waitBool = true;
		}
		exitLift = false;
		anim.SetBool("move", false);
	}

	void NideFloor() {
		// Floors are 7.5 apart, so this rounds to the passenger's own floor index, and the target
		// is redrawn until it differs.
		int floor = Mathf.RoundToInt(transform.position.y / 7.5f);
		nide = Random.Range(0, SpawnControll.Instance.floors.Count);
				if (floor != nide) {
					nideFloor.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = (nide + 1).ToString();
				} else {
					NideFloor();
				}
	}

	public void EnterLift () {
		// Boarding is accepted only after the walk-in phase has ended.
		if (moveStart == false) {
			vhod = true;
			waitBool = false;
			rand = Random.Range(-1f, 1f);
			anim.SetBool("move", true);
		}
	}

	public void StayLift(){
		vhod = false;
		startPos = transform.localPosition;
		anim.SetBool("move", false);
	}
	public void ExitLift(int i) {
		// nide is 0-based, matching the floor number LiftControll passes on.
		if(nide == i) {
			exit = true;
			exitLift = true;
			transform.rotation = Quaternion.Euler(0, 0, 0);
			nideFloor.transform.rotation = Quaternion.Euler(0, 0, 0);
			anim.SetBool("move", true);
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		// exit keeps leaving riders from boarding again; a boarding rider takes one seat and moves
		// from the floor's list to the lift's.
		if(col.gameObject.tag == "Finish" && exit == false) {
			LiftControll.Instance.playerMinus();
			transform.parent.GetComponent<FloorControll>().ClereList(gameObject);
			LiftControll.Instance.AddList(gameObject);
			transform.parent = lift.transform;
			liftEnter = true;
		}
	}
}
