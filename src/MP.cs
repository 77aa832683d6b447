/*
 * Creates pref[0] only when no object tagged sound is found, so a second one is not made on
 * reload.
 */
using UnityEngine;

public class MP : MonoBehaviour {

	public GameObject[] pref;

	GameObject mus;

	void Awake() {
		mus = GameObject.FindGameObjectWithTag("sound");
		if(mus == null) {
			Instantiate(pref[0]);
		}
	}
}
