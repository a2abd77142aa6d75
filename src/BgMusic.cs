/*
 * Keeps a single audio object alive across scene loads and plays the background music, click and
 * win sounds, each only when the SoundManager flags allow it.
 */
using UnityEngine;

public class BgMusic : MonoBehaviour
{
	public static BgMusic ins;

	private AudioSource audioSource;

	public AudioSource as_normalClick;

	public AudioSource as_win;

	private void Start()
	{
		// The first instance takes the static slot and survives scene loads. Any later copy
		// destroys itself, so ins keeps pointing at the original.
		if (ins == null)
		{
			ins = this;
			audioSource = GetComponent<AudioSource>();
			if (SoundManager.IsOnMusic())
			{
				audioSource.Play();
			}
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void playSoundClick()
	{
		if (SoundManager.IsOnSound())
		{
			as_normalClick.Play();
		}
	}

	public void playAudioWin()
	{
		// The win clip is gated by the music flag, not the sound flag.
		if (SoundManager.IsOnMusic())
		{
			as_win.Play();
		}
	}

	public void playBgMusic()
	{
		if (SoundManager.IsOnMusic())
		{
			audioSource.Play();
		}
	}

	public void stopBgMusic()
	{
		audioSource.Stop();
	}
}
