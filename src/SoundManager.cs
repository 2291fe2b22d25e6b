using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Plays each SoundState's clip: effects on sfxSource, music on bgMusicSource; looping kitchen effects
// sit in sfxList, and the BBQ kitchen's grill sound on bbqBGSource. Clips are blank stand-ins named
// after their SoundState (a quarter second each).
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;
	public AudioSource sfxSource;
	public AudioSource bgMusicSource;
	public AudioSource bbqBGSource;
	public List<AudioSource> sfxList = new List<AudioSource>();
	public bool purchasePitch;
	Dictionary<SoundState, AudioClip> clips = new Dictionary<SoundState, AudioClip>();

	void Awake()
	{
		instance = this;
		sfxSource.mute = !Global.isSfxOn;
		bgMusicSource.mute = !Global.isBGMusicOn;
	}

	AudioClip Clip(SoundState sound)
	{
		if (!clips.ContainsKey(sound))
		{
			clips[sound] = AudioClip.Create(sound.ToString(), 11025, 1, 44100, false);
		}
		return clips[sound];
	}

	public void PlaySFX(SoundState sound)
	{
		sfxSource.clip = Clip(sound);
		sfxSource.Play();
	}

	public void PlayBGSound(SoundState sound)
	{
		bgMusicSource.clip = Clip(sound);
		bgMusicSource.loop = true;
		bgMusicSource.volume = 1f;
		bgMusicSource.Play();
	}

	public void StopBGSound()
	{
		bgMusicSource.Stop();
	}

	public void StopBBQBG()
	{
		bbqBGSource.Stop();
	}

	public void MuteAllSFXFromList(bool mute)
	{
		foreach (AudioSource source in sfxList)
		{
			source.mute = mute;
		}
	}

	public void RemoveAllSFXFromList()
	{
		foreach (AudioSource source in sfxList)
		{
			source.Stop();
		}
		sfxList.Clear();
	}

	public void DecreaseBGVolume(float volume)
	{
		bgMusicSource.volume = volume;
	}

	public IEnumerator GraduallyReduceBGVol()
	{
		while (bgMusicSource.volume > 0f)
		{
			bgMusicSource.volume = Mathf.Max(0f, bgMusicSource.volume - 0.05f);
			yield return null;
		}
	}
}
