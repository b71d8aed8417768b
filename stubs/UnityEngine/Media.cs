// Stand-in of the engine for running the game here: sprites, sound and UI. Nothing is drawn or
// heard: the console is the screen and the speakers.
using System;

namespace UnityEngine {
	public class Sprite : Object { }

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class AudioClip : Object {
		public float length;
	}

	/// <summary>Prints its object's name and its clip's when it plays.</summary>
	public class AudioSource : Component {
		public AudioClip clip;
		public float volume = 1;
		internal double playAt = -1;

		public void Play() {
			playAt = -1;
			Console.WriteLine(gameObject.name + " plays " + clip?.name);
		}

		/// <summary>Plays when the DSP clock reaches the time.</summary>
		public void PlayScheduled(double time) => playAt = time;
	}
}

namespace UnityEngine.UI {
	/// <summary>Prints its object's name and its text when the text changes.</summary>
	public class Text : Component {
		string shown = "";

		public string text {
			get => shown;
			set {
				if (value != shown) Console.WriteLine(gameObject.name + ": " + value);
				shown = value;
			}
		}
	}

	public class Image : Component {
		public Color color;
	}

	/// <summary>The start presses a button of an active screen by its object's name.</summary>
	public class Button : Component {
		public Action onClick;
	}
}
