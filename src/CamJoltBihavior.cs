using UnityEngine;
using System.Collections;

public class CamJoltBihavior : MonoBehaviour {

	public static CamJoltBihavior instance;
	public float time = 0.5f;
	public float power = 0.3f;

	void Awake () {
		instance = this;
	}

	public void Jolt (bool on) {
		if (on) {
			StartCoroutine(Shake());
		}
	}

	/// <summary>
	/// Shakes the camera around where it stands, then puts it back.
	/// </summary>
	IEnumerator Shake () {
		Vector3 start = transform.position;
		for (float t = 0; t < time; t += Time.deltaTime) {
			transform.position = start + new Vector3(Random.Range(-power, power), Random.Range(-power, power), 0);
			yield return null;
		}
		transform.position = start;
	}
}
