using UnityEngine;

/// <summary>
/// The game's sounds, played at the saved SFX volume, and the saved music volume, which is given
/// to the soundtrack's sources.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public const float DefaultVolume = 1.0f;

	public static AudioManager Instance { get; private set; }

	/// <summary>
	/// A sound plays the clip of its own name from Resources on a source of its own, which is
	/// destroyed when the clip ends.
	/// </summary>
	public class Sound
	{
		private string name;
		private AudioClip clip;

		public Sound(string name) { this.name = name; }

		public void Play()
		{
			Play(1.0f, 1.0f, Vector3.zero);
		}

		public void Play3d(Collider at)
		{
			Play(1.0f, 1.0f, at.transform.position);
		}

		public void Play(float volume, float pitch, Vector3 position)
		{
			if (clip == null) clip = Resources.Load(name) as AudioClip;

			AudioSource source = new GameObject(name).AddComponent<AudioSource>();
			source.transform.position = position;
			source.clip = clip;
			source.volume = volume * GetSfxVolumePref();
			source.pitch = pitch;
			source.Play();
			Destroy(source.gameObject, clip.length / pitch);
		}
	}

	public Sound closeInterface = new Sound("closeInterface");
	public Sound deleteNode = new Sound("deleteNode");
	public Sound disableCollisions = new Sound("disableCollisions");
	public Sound enableCollisions = new Sound("enableCollisions");
	public Sound fireGun = new Sound("fireGun");
	public Sound forceJump = new Sound("forceJump");
	public Sound interfaceClick = new Sound("interfaceClick");
	public Sound interfaceScroll = new Sound("interfaceScroll");
	public Sound nodeConnect = new Sound("nodeConnect");
	public Sound nodeConnectionFail = new Sound("nodeConnectionFail");
	public Sound nodeDisconnect = new Sound("nodeDisconnect");
	public Sound openInterface = new Sound("openInterface");
	public Sound respawn = new Sound("respawn");
	public Sound scaleDown = new Sound("scaleDown");
	public Sound scaleUp = new Sound("scaleUp");
	public Sound walkThroughPortal = new Sound("walkThroughPortal");

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		ApplyMusicVolume();
	}

	public static float GetMusicVolumePref()
	{
		return PlayerPrefs.GetFloat("MusicVolume", DefaultVolume);
	}

	public void SetMusicVolumePref(float volume)
	{
		PlayerPrefs.SetFloat("MusicVolume", Mathf.Clamp01(volume));
		ApplyMusicVolume();
	}

	public static float GetSfxVolumePref()
	{
		return PlayerPrefs.GetFloat("SfxVolume", DefaultVolume);
	}

	public void SetSfxVolumePref(float volume)
	{
		PlayerPrefs.SetFloat("SfxVolume", Mathf.Clamp01(volume));
	}

	/// <summary>
	/// DynamicSoundtrack puts its sources under the GameManager, each named "Layer".
	/// </summary>
	private void ApplyMusicVolume()
	{
		foreach (Transform child in GameManager.Instance.transform)
		{
			if (child.name == "Layer") child.GetComponent<AudioSource>().volume = GetMusicVolumePref();
		}
	}
}
