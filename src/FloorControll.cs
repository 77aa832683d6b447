/*
 * Configures one floor: a sprite chosen from a level-dependent range, a one-based label, and the
 * players standing on it, whom Enter tells to enter the lift.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorControll : MonoBehaviour {
	public Sprite[] floorSprite;
	public List<GameObject> floorPlayer = new List<GameObject>();
	public GameObject textMesh;
	private int min,max;
	public int number;
	void Start () {
		// At level 24, lev is 0.5, giving min 6 and max 14; integer Random.Range excludes max, so
		// sprites 6 to 13 can be picked.
		float lev = ShopControll.Instance.level / 48f;
		min = (int)(20 * lev - 4);
		if(min < 0)
			min = 0;
		max = (int)(20 * lev + 4);
		if(max > 20)
			max = 20;
		textMesh.GetComponent<MeshRenderer>().sortingOrder = 4;
		gameObject.GetComponent<SpriteRenderer>().sprite = floorSprite[Random.Range(min ,max)];
		}

	void Update () {
	
	}
	public void FloorText (int name) {
		// The label is one-based, while number keeps the zero-based index.
		textMesh.GetComponent<TextMesh>().text = (name + 1).ToString();
		number = name;
	}
	public void AddList (GameObject obj) {		
		floorPlayer.Add(obj);
	}
	public void ClereList (GameObject obj) {
		for (int i = 0; i < floorPlayer.Count; i++) {
			if(floorPlayer[i] == obj)			
				floorPlayer.Remove(floorPlayer[i]);
		}
	}
	public void Enter () {
		if(floorPlayer.Count > 0) {
			for(int i = 0; i < floorPlayer.Count; i++) {
				if(LiftControll.Instance.curPlayer != 0)
					floorPlayer[i].GetComponent <PlayerControll>().EnterLift();
			}
		}
	}
}
