/*
 * Static store of player options: sound and music toggles and volumes, graphics quality, steering
 * and auto-buy. Most setters write through to PlayerPrefs at once via Save. Load reads the values
 * back, applies the quality level and fires the Options volume events. Tilt and facebook are fixed
 * at false.
 */
using UnityEngine;

public static class DWSettings {
	public enum Quality {
		Low,
		Medium,
		High
	}

	/// <summary>
	/// Neither Save nor Load touches this flag, so it is true on each launch.
	/// </summary>
	public static bool joystickSteering = true;
	
	public static bool tilt { 
		get {
			return false;
		} set {}
	}

	public static event System.Action qualityChangedEvent;
	
	static Quality _graphics;
	public static Quality graphics {
		get {
			return _graphics;
		} set {
			_graphics = value;
			
			// The enum order is the Unity quality index (Low 0, Medium 1, High 2); the shader
			// level is one higher, so Medium maps to 2.
			QualitySettings.SetQualityLevel((int)value);

			// set unity shader level
			QualityManager.SetQuality((QualityManager.Level)((int)value + 1));
			
			if (qualityChangedEvent != null) qualityChangedEvent();
		}
	}
	
	public static float sfx_volume { 
		get {
			return Options.SoundVolume;
		} set {
			Options.SoundVolume = value;
			Save();
		}
	}
	
	public static float music_volume {
		get {
			return Options.MusicVolume;
		} set {
			Options.MusicVolume = value;
			Save();
		}
	}
	
	private static bool _autoBuyAmmo = false;
	public static bool autoBuyAmmo
	{
		get { return _autoBuyAmmo; }
		set { _autoBuyAmmo = value; Save(); }
	}

	static bool _sfx_on;
	
	public static bool sfx_on {
		get {
			return _sfx_on;
		} set {
			_sfx_on = value;
			Options.FireSoundVolumeChanged();
			Save();
		}
	}
	
	static bool _music_on;
	public static bool music_on {
		get {
			return _music_on;
		} set {
			_music_on = value;
			Options.FireMusicVolumeChanged();
			Save();
		}
	}
	
	public static void Save() {
		PlayerPrefs.SetInt("SFX_on", sfx_on ? 1 : 0);
		PlayerPrefs.SetInt("MusicOn", music_on ? 1 : 0);
		PlayerPrefs.SetFloat("SFXvol", Options.soundVolumeRaw);
		PlayerPrefs.SetFloat("MusicVol", Options.musicVolumeRaw);
		// The key is built from the type name, so renaming the class loses the stored quality.
		PlayerPrefs.SetInt(string.Format("{0}.{1}", typeof(DWSettings).Name, "Quality"), (int)graphics);
		PlayerPrefs.SetInt("AutoBuyAmmo", _autoBuyAmmo ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static void Load() {
		// Backing fields are set directly so loading triggers no Save and no per-field events.
		_music_on = PlayerPrefs.GetInt("MusicOn", 1) != 0;
		_sfx_on = PlayerPrefs.GetInt("SFX_on", 1) != 0;
		// Falls back to the current Options volume when nothing is stored.
		Options.soundVolumeRaw = PlayerPrefs.GetFloat("SFXvol", Options.SoundVolume);
		Options.musicVolumeRaw = PlayerPrefs.GetFloat("MusicVol", Options.MusicVolume);
		
		// Goes through the setter, so loading applies the quality levels and raises
		// qualityChangedEvent; the default is Medium.
		graphics = (Quality)PlayerPrefs.GetInt(string.Format("{0}.{1}", typeof(DWSettings).Name, "Quality"), 1);
		// Defaults to on when no key exists, although the field starts as false.
		_autoBuyAmmo = PlayerPrefs.GetInt("AutoBuyAmmo", 1) != 0;

		Options.FireSoundVolumeChanged();
		Options.FireMusicVolumeChanged();
	}
	
	public static bool facebook {
		get {
			return false;
		}
	}
}
