using UnityEngine;

public class Music : MonoBehaviour {

	public static Music Instance;
	public AudioSource source;
	public AudioClip menu;
	public AudioClip game;

	/// <summary>
	/// Keeps the sound object across scene loads, so MP makes it only once.
	/// </summary>
	void Awake () {
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void MusicMenu () {
		Play(menu);
	}

	public void MusicGame () {
		Play(game);
	}

	/// <summary>
	/// A clip that already plays goes on.
	/// </summary>
	void Play (AudioClip clip) {
		if (source.clip != clip) {
			source.clip = clip;
			source.Play();
		}
	}
}
