// Stand-in for the Unity engine: AudioSource and AudioClip. Nothing is heard; a source counts as
// playing for its clip's length in game time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		bool playing;
		float startTime;
		float oneShotsEnd = float.NegativeInfinity;

		// From Play until the clip's length has passed (always while looping), or while a one-shot lasts.
		public bool isPlaying
		{
			get
			{
				bool clipPlaying = playing && clip != null && (loop || Time.time < startTime + clip.length);
				return clipPlaying || Time.time < oneShotsEnd;
			}
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
			oneShotsEnd = float.NegativeInfinity;
		}

		// A copy made by Instantiate starts silent.
		internal override void OnCopied()
		{
			Stop();
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
				oneShotsEnd = Mathf.Max(oneShotsEnd, Time.time + clip.length);
		}
	}
}
