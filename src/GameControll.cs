/*
 * Runs one level of the lift game. StartGame is called by SpawnControll once the floors exist. It
 * places the camera by screen aspect, takes the lift, sets the countdown and money goal from the
 * floor count, and copies upgrade levels from the shop. Each frame, Update counts the timer down,
 * and LateUpdate follows the lift with the camera, moves it by speed, eases it onto a floor
 * announced by DovodOn and, once it rests there, calls Proverka so passengers board or leave. Up,
 * Down and Stop change speed gradually through self-restarting coroutines, and wins or losses are
 * handed to ShopControll coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameControll : MonoBehaviour {

	public static GameControll Instance;

	public GameObject lift;

	GameObject cam;
	Vector3 camStartPos;
	public bool longCam;

	public bool game;
	public int level;
	public int curMoney;
	public int nideMoney;
	public Text gameMoney;
	public float timer;
	public Text gameTime;

	public GameObject curFloor;

	[Space (5)]
	public float speed;
	public float maxSpeed;

	public int[] upgrade;

	bool move;
	bool dovod;
	public bool stopLift;

	public GameObject textUp;

	void Awake() {
		Instance = this;
		cam = GameObject.FindGameObjectWithTag("MainCamera");
	}

	void Start () {

	}

	public void StartGame () {
		if(GMenu.Instance.screenAspect < 0.6f) {
			longCam = true;
			cam.transform.position = new Vector3(-3.55f, 6, -10);
			camStartPos = cam.transform.position;
		} else {
			cam.transform.position = new Vector3(-3.55f, 2, -10);
			camStartPos = cam.transform.position;
		}
		lift = GameObject.FindGameObjectWithTag("lift");
		// The retagged lift is what PlayerControll finds by the Finish tag and reacts to in its
		// trigger.
		lift.tag = "Finish";
		// With 3 floors the countdown is (7 + 3) * 4.5 = 45 seconds.
		timer = (7 + SpawnControll.Instance.floors.Count) * 4.5f;
		curMoney = 0;
		// The lift starts at rest, however the last level ended.
		Stop();
		speed = 0;
		// With 3 floors the goal is 70 + 30 = 100, so five deliveries at 20 each.
		nideMoney = 70 + 10 * SpawnControll.Instance.floors.Count;
		gameMoney.text = curMoney.ToString() + " / " + nideMoney.ToString();

		game = true;

		// upgrade must be no longer than upgradeInt; index 2 feeds top speed and index 3 feeds
		// acceleration and braking.
		for(int i = 0; i < upgrade.Length; i++) {
			upgrade[i] = ShopControll.Instance.upgradeInt[i];
		}
	}

	void Update () {
		if (game) {

			// The TimeSpan truncates to whole seconds, so a timer of 75.9 shows 01:15.
			System.TimeSpan TimeShow = new System.TimeSpan(0, 0, (int)timer);
			gameTime.text = TimeShow.Minutes.ToString("00") + ":" + TimeShow.Seconds.ToString("00");
			timer -= Time.deltaTime;
			if (timer <= 0) {

				// Clearing game makes this branch run only once and stops LateUpdate's work.
				game = false;
				timer = 0;

				ShopControll.Instance.LoseWin("TIME IS UP!");
				ShopControll.Instance.StartCoroutine("Lose", curMoney);
			}
		}
	}

	void LateUpdate() {
		if (game) {
			if (longCam == true) {
				// The camera follows only between its start height and the top element, so it
				// neither drops below the start view nor climbs past the top; the short-screen
				// case allows 2 more at the top.
				if (lift != null && lift.transform.position.y > 6 && lift.transform.position.y < SpawnControll.Instance.curElement.transform.position.y) {
					cam.transform.position = new Vector3(-3.55f, lift.transform.position.y, -10);
				}
			} else {
                if (lift != null && lift.transform.position.y > 2 && lift.transform.position.y < SpawnControll.Instance.curElement.transform.position.y + 2)
                {
					cam.transform.position = new Vector3(-3.55f, lift.transform.position.y, -10);
				} 
			}

			// The lift moves here every frame by whatever the coroutines have set speed to, and
			// LiftControll receives the same value to spin its wheels.
			lift.transform.Translate(Vector2.up * speed * Time.deltaTime);
			LiftControll.Instance.speed = speed;
			// While idle inside a floor's zone, the lift is pulled toward that floor at 2 units
			// per second. MoveTowards ends exactly on the target, which is what lets the equality
			// test below succeed.
			if (dovod == true && move == false) {
				lift.transform.position = Vector2.MoveTowards(lift.transform.position, new Vector2(lift.transform.position.x, curFloor.transform.position.y), 2 * Time.deltaTime);
			}
			if (curFloor != null) {
				// stopLift lets Proverka run once per stop; Up and Down clear it again.
				if (lift.transform.position.y == curFloor.transform.position.y && stopLift == false && move == false && speed == 0) {
					stopLift = true;
					Proverka();
				}
			}
			// Q and W end the level at once with 100 money.
			if (Input.GetKeyDown(KeyCode.Q)) {
				ShopControll.Instance.StartCoroutine("Lose", 100);
				game = false;
			}
			if (Input.GetKeyDown(KeyCode.W)) {
				ShopControll.Instance.StartCoroutine("Win", 100);
				game = false;
			}
		}
	}

	/// <summary>
	/// Refreshes the arrows, lets this floor's waiting passengers board, and tells riders whose
	/// target matches this floor's number to leave.
	/// </summary>
	public void Proverka () {
		if (curFloor != null) {
            SpawnControll.Instance.ProverkaStrelki();
			curFloor.GetComponent<FloorControll>().Enter();
			LiftControll.Instance.Exit(curFloor.GetComponent<FloorControll>().number);
		}
	}

	public void GetLevelMoney(GameObject obj) {
		curMoney += 20;
		gameMoney.text = curMoney.ToString() + " / " + nideMoney.ToString();
		// Checking game keeps Win from being started twice.
		if (game && curMoney >= nideMoney) {
			ShopControll.Instance.StartCoroutine("Win", curMoney);
			game = false;
		}
        // Turning textUp off and on again restarts it at the paying passenger's position.
        textUp.SetActive(false);
        textUp.transform.position = obj.transform.position;
        textUp.SetActive(true);
	}

	public void Up() {
		AudioControll.Instance.SoundPlay(1);
		stopLift = false;
		// With upgrade[2] at 3, top speed is 8 upward.
		maxSpeed = 5 + upgrade[2];
		StartCoroutine("moveUp");
		move = true;
	}
	public void Down() {
		AudioControll.Instance.SoundPlay(1);
		stopLift = false;
		maxSpeed = -5 - upgrade[2];
		StartCoroutine("moveDown");
		move = true;
	}

	public void Stop() {
		maxSpeed = 0;
		StartCoroutine("stop");
		move = false;
	}

	/// <summary>
	/// Each pass waits 0.01 seconds, adds (10 + upgrade[3]) * deltaTime and starts a fresh copy
	/// until speed reaches maxSpeed, so the last step can overshoot it.
	/// </summary>
	IEnumerator moveUp() {
		yield return new WaitForSeconds(0.01f);
		if (speed < maxSpeed) {
			speed += (10 + upgrade[3]) * Time.deltaTime;
			StartCoroutine("moveUp");
		} else {
			StopCoroutine("moveUp");
		}
	}

	IEnumerator moveDown() {
		yield return new WaitForSeconds(0.01f);
		if (speed > maxSpeed) {
			speed -= (10 + upgrade[3]) * Time.deltaTime;
			StartCoroutine("moveDown");
		} else {
			StopCoroutine("moveDown");
		}
	}

	/// <summary>
	/// Brakes toward zero by (5 + 2 * upgrade[3]) * deltaTime per pass from either direction, then
	/// snaps to exactly 0 once inside ±0.1.
	/// </summary>
	IEnumerator stop() {
		yield return new WaitForSeconds(0.01f);
		if (speed > 0.1f) {
			speed -= (5 + 2 * upgrade[3]) * Time.deltaTime;
			StartCoroutine("stop");
		} else if (speed < -0.1f) {
			speed += (5 + 2 * upgrade[3]) * Time.deltaTime;
			StartCoroutine("stop");
		} else if(speed <= 0.1f && speed >= -0.1f) {
			StopCoroutine("stop");
			speed = 0;
		}
	}

	public void DovodOn (GameObject floor) {
		// curFloor is the floor whose zone the lift entered; DovodOff clears it, which ends both
		// the pull and the stop check.
		curFloor = floor;
		dovod = true;
	}

	public void DovodOff() {
		curFloor = null;
		dovod = false;
	}

	public void Crash() {
		game = false;
		ShopControll.Instance.LoseWin("CRASH");
        ShopControll.Instance.StartCoroutine("Lose", curMoney);
	}

	public void Restart() {
		game = false;
		// camStartPos is recorded in StartGame, so this needs StartGame to have run.
		cam.transform.position = camStartPos;
	}
}
