/*
 * Builds a level and feeds it passengers. Start registers Instance and stacks count extra floor
 * elements 7.5 units apart above curElement. It then places the end piece, numbers the floors,
 * picks a passenger-prefab range from the shop level and calls GameControll.StartGame. Update
 * spawns a passenger on a random floor every 4 seconds, the first after 2, and never uses the same
 * floor twice in a row. ProverkaStrelki shows the up and down arrows for floors with waiting
 * passengers.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnControll : MonoBehaviour {

	public static SpawnControll Instance;

	public List<GameObject> floors;
	public GameObject locElements;
	public GameObject curElement;
	public GameObject endElement;
	public int count;

	int oldFloorInt;
	public GameObject lift;
	public GameObject[] strelka;
	public GameObject[] playerPrefab;
	int min;
	int max;

	public float spawnPlayerTimer = 2;

	void Start () {
		Instance = this;
		lift = GameObject.FindGameObjectWithTag("lift");
		strelka[0] = GameObject.FindGameObjectWithTag("strelka").transform.GetChild(0).gameObject;
		strelka[1] = GameObject.FindGameObjectWithTag("strelka").transform.GetChild(1).gameObject;
		AddElements();
		minMax();
		GameControll.Instance.StartGame();
	}

	void Update() {
		spawnPlayerTimer -= Time.deltaTime;
		if(spawnPlayerTimer <= 0) {
			SpawnPlayer();
		}
	}

	void AddElements() {
		if(count > 0) {
			GameObject obj = Instantiate(locElements, new Vector2(curElement.transform.position.x, curElement.transform.position.y + 7.5f), transform.rotation);
			floors.Add(obj);
			obj.transform.parent = gameObject.transform;
			curElement = obj;
			count--;
			AddElements();
		} else {
			// The end piece sits 10 units above the last floor.
			endElement.transform.localPosition = new Vector2(-6.92f, curElement.transform.position.y + 10f);
		}
		// This numbering runs in each recursive call; the outermost call numbers every floor with
		// its list index.
		for(int i = 0; i < floors.Count; i++) {
			floors[i].GetComponent<FloorControll>().FloorText(floors.IndexOf(floors[i]));
		}
	}

	void minMax() {
		// At level 24, lev is 0.5 and 17 * 0.5 = 8.5, giving min 4 and max 12. Random.Range
		// excludes max, so prefab index 16 is the highest reachable.
		float lev = ShopControll.Instance.level / 48f;
		min = (int)(17 * lev - 4); //0
		if(min < 0) {
			min = 0;
		}
		max = (int)(17 * lev + 4); //17
		if(max > 17) {
			max = 17;
		}
    }

	void SpawnPlayer() {
		int rand = Random.Range(0, floors.Count);
		// A repeat of the last floor triggers a redraw.
		if(oldFloorInt != rand) {
			spawnPlayerTimer = 4;
			int randPlayer = Random.Range(min, max);
			// The passenger appears 5 units right of the floor and 1.3 below its origin.
			GameObject obj = Instantiate(playerPrefab[randPlayer], new Vector2(floors[rand].transform.position.x + 5, floors[rand].transform.position.y - 1.3f), playerPrefab[randPlayer].transform.rotation);		
			obj.transform.parent = floors[rand].transform;
			floors[rand].GetComponent<FloorControll>().AddList(obj);
			obj.GetComponent<PlayerControll>().MoveStart();
			oldFloorInt = rand;
            ProverkaStrelki();
		} else {
			SpawnPlayer();
		}
	}

    public void ProverkaStrelki() {
        strelka[0].SetActive(false);
        strelka[1].SetActive(false);
        for (int i = 0; i < floors.Count; i++) {
            if (floors[i].GetComponent<FloorControll>().floorPlayer.Count > 0) {
                // Arrow 0 lights for any waiting floor above the lift and arrow 1 for any below.
                // Both can be on at once, and a floor at exactly the lift's height lights neither.
                if (floors[i].transform.position.y > lift.transform.position.y) {
                    strelka[0].SetActive(true);
                }
                if (floors[i].transform.position.y < lift.transform.position.y) {
                    strelka[1].SetActive(true);
                }
            }
        }
    }
}
