/*
 * Holds music volume, sound volume and steering mode in static fields saved to PlayerPrefs. The
 * public volume getters return 0 when the matching DWSettings switch is off, while the Raw
 * accessors read and write the stored level without events or saving. The public setters act only
 * on a real change: they store the value, notify listeners and save. Load must run to restore
 * saved values and does not fire any event.
 */
using System;
using UnityEngine;

// Provides a way to access and change the game options, such as volume settings.
public static class Options
{
    private const string musicVolumePrefsKey = "OptionsMusicVol";
    private const string soundVolumePrefsKey = "OptionsSoundVol";
    private const string steeringMethodPrefsKey = "SteeringMethod";

    public delegate void OnMusicChange();
    public delegate void OnSFXChange();

    private static float musicVolume = 0.75f, soundVolume = 0.75f;
    private static bool steeringWithGyro;

    public static event EventExtensions.EventDelegate SteeringMethodChangedEvent;
    public static event EventExtensions.EventDelegate MusicVolumeChanged;
    public static event EventExtensions.EventDelegate SoundVolumeChanged;
    public static event OnMusicChange onMusicChange;
    public static event OnSFXChange onSFXChange;

    /// <summary>
    /// Sets the level without notifying or saving; call Save or CallEvents to make it take effect.
    /// </summary>
    public static float musicVolumeRaw
    {
        get { return musicVolume; }
        set { musicVolume = value; }
    }

    public static float MusicVolume
    {
        get { return DWSettings.music_on ? musicVolume : 0; }
        set
        {
            // onMusicChange fires after the new value is stored, so handlers reading MusicVolume
            // see the new level.
            if (musicVolume != value)
            {
                musicVolume = value;
                if (onMusicChange != null)
                {
                    onMusicChange();
                }
                Save();
                EventExtensions.EventExtensions.Fire(MusicVolumeChanged);
            }
        }
    }

    /// <summary>
    /// Runs both change delegates with no value change, so listeners can reread MusicVolume and
    /// SoundVolume after DWSettings switches change.
    /// </summary>
    public static void CallEvents()
    {
        if (onMusicChange != null)
        {
            onMusicChange();
        }
        if (onSFXChange != null)
        {
            onSFXChange();
        }
    }

    public static float soundVolumeRaw
    {
        get { return soundVolume; }
        set { soundVolume = value; }
    }

    public static float SoundVolume
    {
        get { return DWSettings.sfx_on ? soundVolume : 0; }
        set
        {
            // Same order as music: store, notify, save, then fire SoundVolumeChanged.
            if (soundVolume != value)
            {
                soundVolume = value;
                if (onSFXChange != null)
                {
                    onSFXChange();
                }
                Save();
                EventExtensions.EventExtensions.Fire(SoundVolumeChanged);
            }
        }
    }

    public static bool SteeringWithGyro
    {
        get { return steeringWithGyro; }
        set
        {
            // Unlike the volumes, the change event fires before saving.
            if (steeringWithGyro != value)
            {
                steeringWithGyro = value;
                EventExtensions.EventExtensions.Fire(SteeringMethodChangedEvent);
                Save();
            }
        }
    }

    /// <summary>
    /// Writes all three settings on each call, whichever one changed.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.SetFloat(musicVolumePrefsKey, musicVolume);
        PlayerPrefs.SetFloat(soundVolumePrefsKey, soundVolume);
        PlayerPrefs.SetInt(steeringMethodPrefsKey, BoolExtensions.ToBit(steeringWithGyro));
        PlayerPrefs.Save();
    }

    public static void Load()
    {
        try
        {
            // Clamps into 0 to 1, so a stored 1.4 loads as 1; gyro steering is restored only if
            // stored as 1 and the device has a gyroscope or accelerometer. Any exception falls
            // back to the defaults.
            musicVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(musicVolumePrefsKey, 0.75f));
            soundVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(soundVolumePrefsKey, 0.75f));
            steeringWithGyro = PlayerPrefs.GetInt(steeringMethodPrefsKey, 0) == 1 && (SystemInfo.supportsGyroscope || SystemInfo.supportsAccelerometer);
        }
        catch (Exception)
        {
            musicVolume = 0.75f;
            soundVolume = 0.75f;
            steeringWithGyro = false;
        }
    }

    /// <summary>
    /// Fires without changing any value.
    /// </summary>
    public static void FireSoundVolumeChanged()
    {
        EventExtensions.EventExtensions.Fire(SoundVolumeChanged);
    }

    public static void FireMusicVolumeChanged()
    {
        EventExtensions.EventExtensions.Fire(MusicVolumeChanged);
    }
}
