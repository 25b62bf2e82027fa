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
		// Rounding makes the first and last clips half as likely: with 3 clips, index 0 needs rand
		// below 0.25.
		int index = Mathf.RoundToInt(rand * (clips.Length-1));

		return clips[index];
	}

	public static void SetRandomClip(this AudioSource audio, AudioClip[] clips) {
		audio.clip = GetRandomClip(clips);
	}
	
	public static void PlayRandomOneShot(this AudioSource audio, AudioClip[] clips, float volume) {
		audio.PlayOneShot(GetRandomClip(clips), volume);
	}
}
