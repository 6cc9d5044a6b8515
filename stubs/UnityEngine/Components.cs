// Stand-in for the Unity engine's components (MonoBehaviour, Camera, Animator, Rigidbody,
// AudioSource, AudioClip and UI Text): only what the game's scripts and the host use. Nothing is
// drawn or heard; a sound prints one line as it starts and as it is stopped.
using System;

namespace UnityEngine
{
	// Awake, Start, Update and OnDestroy are found by name and called by Engine
	public class MonoBehaviour : Component
	{
		internal bool _started;

		// calls methodName once that much game time has passed
		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, Time.time + time);
		}
	}

	public class Camera : Component
	{
		// the scene's camera
		public static Camera main
		{
			get
			{
				foreach (GameObject gameObject in Engine.SceneObjects())
				{
					Camera camera = gameObject.GetComponent<Camera>();
					if (camera != null)
					{
						return camera;
					}
				}
				return null;
			}
		}
	}

	public class Animator : Component
	{
		// the state it was last told to play
		public string state { get; private set; }

		public void Play(string stateName)
		{
			state = stateName;
		}
	}

	public class Rigidbody : Component
	{
	}

	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; private set; }
	}

	public class AudioSource : Component
	{
		private bool _playing;
		private float _startTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; }
		public bool loop { get; set; }

		// a clip that does not loop stops once its length has passed
		public bool isPlaying
		{
			get { return _playing && (loop || Time.time - _startTime < clip.length); }
		}

		public void Play()
		{
			_playing = true;
			_startTime = Time.time;
			Console.WriteLine("sound: " + clip.name + (loop ? " (loop)" : string.Empty));
		}

		public void Stop()
		{
			if (isPlaying)
			{
				Console.WriteLine("sound stopped: " + clip.name);
			}
			_playing = false;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text { get; set; }
	}
}
