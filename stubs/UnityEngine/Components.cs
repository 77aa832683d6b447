// Stand-in for UnityEngine's built-in components and assets (Unity can't be had here): art and
// sound are names only, nothing is drawn and no sound is made; an AudioSource prints the clip.
using System;

namespace UnityEngine {
	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class Camera : Component {
		public float orthographicSize;
	}

	public class AudioSource : Component {
		public AudioClip clip;

		public void Play () {
			Console.WriteLine("sound " + clip.name);
		}

		public void PlayOneShot (AudioClip sound) {
			Console.WriteLine("sound " + sound.name);
		}
	}

	public class Renderer : Component {
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color32 color;
	}

	public class MeshRenderer : Renderer {
	}

	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[2];

		public void SetPosition (int index, Vector3 position) {
			positions[index] = position;
		}
	}

	public class TextMesh : Component {
		public string text;
	}

	public class Animator : Component {
		public void SetBool (string name, bool value) {
		}
	}

	/// <summary>
	/// A box of size, centred on its object, that only reports overlaps.
	/// </summary>
	public class Collider2D : Component {
		public Vector2 size;

		internal bool Overlaps (Collider2D other) {
			Vector3 d = transform.position - other.transform.position;
			return Math.Abs(d.x) * 2 < size.x + other.size.x && Math.Abs(d.y) * 2 < size.y + other.size.y;
		}
	}
}
