/*
 * Holds the sound-effect and music on/off flags in static fields that are mirrored to PlayerPrefs.
 * InitSound loads the saved values, and until it runs both flags default to on.
 */
using UnityEngine;

public class SoundManager
{
	private static bool onSound = true;

	private static bool onMusic = true;

	public static void InitSound()
	{
		// A missing key reads as 1, so both flags start on for a fresh install.
		onSound = (PlayerPrefs.GetInt("pref_sound", 1) == 1);
		onMusic = (PlayerPrefs.GetInt("pref_music", 1) == 1);
	}

	public static bool IsOnSound()
	{
		return onSound;
	}

	public static bool IsOnMusic()
	{
		return onMusic;
	}

	public static void SetOnSound(bool on)
	{
		onSound = on;
		PlayerPrefs.SetInt("pref_sound", on ? 1 : 0);
	}

	public static void SetOnMusic(bool on)
	{
		onMusic = on;
		PlayerPrefs.SetInt("pref_music", on ? 1 : 0);
		// Toggling music also starts or stops the track, which needs BgMusic.ins to already exist.
		if (on)
		{
			BgMusic.ins.playBgMusic();
		}
		else
		{
			BgMusic.ins.stopBgMusic();
		}
	}
}
