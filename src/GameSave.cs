/*
 * Wraps PlayerPrefs keys in typed values and rebindable keys, and exposes the game's saved
 * settings as static instances. An unset IntValue reads 0 and an unset FloatValue its Default,
 * while StringValue can report whether its key exists. A KeyBinding stores a KeyCode under "KEY "
 * plus its name. Rebinding takes two steps: ChangeKey arms it, then the next GetDescription call
 * that sees a key go down saves that key. Clear deletes all PlayerPrefs keys, including those that
 * MainCamera and AudioManager keep directly.
 */
using UnityEngine;

/// <summary>
/// Values kept between runs in PlayerPrefs.
/// </summary>
public static class GameSave
{
	public class IntValue
	{
		private string key;

		public IntValue(string key) { this.key = key; }

		public int Value
		{
			get { return PlayerPrefs.GetInt(key, 0); }
			set { PlayerPrefs.SetInt(key, value); }
		}
	}

	public class FloatValue
	{
		private string key;
		public readonly float Default;

		public FloatValue(string key, float defaultValue) { this.key = key; Default = defaultValue; }

		public float Value
		{
			get { return PlayerPrefs.GetFloat(key, Default); }
			set { PlayerPrefs.SetFloat(key, value); }
		}
	}

	public class StringValue
	{
		private string key;

		public StringValue(string key) { this.key = key; }

		public bool Exists { get { return PlayerPrefs.HasKey(key); } }

		public string Value
		{
			get { return PlayerPrefs.GetString(key); }
			set { PlayerPrefs.SetString(key, value); }
		}
	}

	public class KeyBinding
	{
		private string name;
		private KeyCode defaultKey;
		private bool changing;
		private int boundFrame = -1;

		public KeyBinding(string name, KeyCode defaultKey) { this.name = name; this.defaultKey = defaultKey; }

		public KeyCode Key
		{
			// Stored as the enum's int, e.g. under "KEY FORWARD", and an unset key reads as the
			// default, here W.
			get { return (KeyCode)PlayerPrefs.GetInt("KEY " + name, (int)defaultKey); }
			set { PlayerPrefs.SetInt("KEY " + name, (int)value); }
		}

		/// <summary>
		/// The menu asks for the label every frame, so this is also where a key change waits for
		/// the next key to go down.
		/// </summary>
		public string GetDescription()
		{
			if (changing)
			{
				// Takes the first KeyCode, in enum order, that went down this frame. If none did,
				// changing stays set and the label keeps asking.
				foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode)))
				{
					if (Input.GetKeyDown(key))
					{
						Key = key;
						changing = false;
						// Records the binding frame, which ChangeKey compares against.
						boundFrame = Time.frameCount;
						break;
					}
				}
			}
			return name + ": " + (changing ? "PRESS A KEY" : Key.ToString());
		}

		public void ChangeKey()
		{
			// The click that sets a key is not taken as a new request to change it.
			if (boundFrame != Time.frameCount) changing = true;
		}
	}

	public static readonly IntValue Sandbox = new IntValue("Sandbox");
	public static readonly IntValue Rift = new IntValue("Rift");
	public static readonly StringValue Spawn = new StringValue("Spawn");
	/// <summary>
	/// Reads 0.5 while unset, and GameManager.ResetSettings writes this Default back.
	/// </summary>
	public static readonly FloatValue Sensitivity = new FloatValue("Sensitivity", 0.5f);

	public static readonly KeyBinding Forward = new KeyBinding("FORWARD", KeyCode.W);
	public static readonly KeyBinding Backward = new KeyBinding("BACKWARD", KeyCode.S);
	public static readonly KeyBinding Left = new KeyBinding("LEFT", KeyCode.A);
	public static readonly KeyBinding Right = new KeyBinding("RIGHT", KeyCode.D);
	public static readonly KeyBinding Jump = new KeyBinding("JUMP", KeyCode.Space);
	public static readonly KeyBinding Shoot = new KeyBinding("SHOOT", KeyCode.Mouse0);
	public static readonly KeyBinding EditObject = new KeyBinding("EDIT OBJECT", KeyCode.E);
	public static readonly KeyBinding EditGun = new KeyBinding("EDIT GUN", KeyCode.Q);

	public static void Clear()
	{
		// Removes every saved key, so each value above falls back to its default on the next read.
		PlayerPrefs.DeleteAll();
	}
}
