// Stand-in for the Unity engine: audio without sound. A playing source's time runs with real
// time, wraps at the clip's end when it loops and stops there when it does not.
namespace UnityEngine
{
	public enum AudioVelocityUpdateMode
	{
		Fixed
	}

	public class AudioClip : Object
	{
		public float length;

		/// <summary>Stand-in only: the host makes clips by name and length in seconds.</summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		public bool playOnAwake = true;
		public float rolloffFactor = 1;
		public AudioVelocityUpdateMode velocityUpdateMode;
		public float time;
		bool playing;
		bool paused;

		public bool isPlaying
		{
			get { return playing && !paused; }
		}

		internal override void OnAwakeInternal()
		{
			if (playOnAwake && clip != null && enabled)
				Play();
		}

		public void Play()
		{
			if (clip == null)
				return;
			if (!paused)
				time = 0;
			playing = true;
			paused = false;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			time = 0;
		}

		public void Pause()
		{
			if (playing)
				paused = true;
		}

		// Nothing is heard, and a one-shot leaves the source's own clip and time alone.
		public void PlayOneShot(AudioClip clip)
		{
		}

		// A one-shot object at the point that removes itself when the clip has ended.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null)
				return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource));
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length);
		}

		internal static void Advance(float seconds)
		{
			foreach (GameObject go in Scene.objects.ToArray())
			{
				foreach (Component c in go.components)
				{
					AudioSource source = c as AudioSource;
					if (source == null || !source.isPlaying)
						continue;
					source.time += seconds;
					if (source.time < source.clip.length)
						continue;
					if (source.loop && source.clip.length > 0)
						source.time %= source.clip.length;
					else
						source.Stop();
				}
			}
		}
	}
}
