/*
 * Draws a two-point line from this object to endPos, refreshed every frame so it follows both ends
 * as they move.
 */
using UnityEngine;

public class Line : MonoBehaviour {

	LineRenderer lin;
	public GameObject endPos;

	void Start () {
		lin = gameObject.GetComponent<LineRenderer>();
		lin.sortingOrder = 0;
	}
	
	void Update () {
		lin.SetPosition(0, transform.position);
		lin.SetPosition(1, endPos.transform.position);
	}
}
