// Stand-in for UnityEngine.UI (Unity can't be had here): the values its widgets hold, nothing drawn.
using System;

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
	}

	public class Image : Component {
		public Sprite sprite;
	}

	public class Slider : Component {
		public float value;
	}

	public class Scrollbar : Component {
		float scrollValue;

		public float value {
			get => scrollValue;
			set => scrollValue = Math.Clamp(value, 0, 1);
		}
	}
}
