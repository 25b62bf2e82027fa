using UnityEngine;

public static class AudioExtension {
	/// <summary>
	/// An empty array yields a null clip.
	/// </summary>
	static AudioClip GetRandomClip(AudioClip[] clips) {
		if (clips.Length == 0) {
			return null;
		}

		float rand = Random.Range(0f, 1f);
		// Each clip takes an equal share of rand; a rand of exactly 1 falls to the last clip.
		int index = Mathf.Min(Mathf.FloorToInt(rand * clips.Length), clips.Length - 1);

		return clips[index];
	}

	public static void SetRandomClip(this AudioSource audio, AudioClip[] clips) {
		audio.clip = GetRandomClip(clips);
	}
	
	public static void PlayRandomOneShot(this AudioSource audio, AudioClip[] clips, float volume) {
		audio.PlayOneShot(GetRandomClip(clips), volume);
	}
}
