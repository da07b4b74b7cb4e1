/*
 * Plays an array of sound entries one after another on a single AudioSource and starts over at the
 * first entry after the last. The array comes from AddPlayList or ApplySoundData. PlaySoundList
 * starts playback and enables Update, which loads and plays the next entry whenever the source
 * goes silent. The stop and pause calls disable the component, so the list stops advancing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayListData : MonoBehaviour 
{
	AudioSource audioSource;
	
	SoundManagerV2.SoundManagerData[] soundData;
	
	int indexClip;
	bool isPause;

	void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		
		// Update stays off until PlaySoundList, so no entry is advanced before a list is given.
		enabled = false;
	}
	
	void Update () 
	{
		if (!audioSource.isPlaying) 
		{
			// Wraps the index: with 3 entries, index 2 goes back to 0, any lower index goes up by
			// one.
			if( (indexClip + 1) >= soundData.Length )
			{
				indexClip = 0;
			}
			else
			{
				indexClip += 1;
			}
			
			SoundManagerV2.CopySoundDataInAudioSource(audioSource,soundData[indexClip],true);
			audioSource.Play ();
		}
	}
	
	public void AddPlayList(SoundManagerV2.SoundManagerData[] soundData)
	{
		this.soundData = soundData;
		
		if( audioSource == null )
		{
			audioSource = gameObject.AddComponent<AudioSource>();
		}
		
		// Loads the entry at the current index (0 on a fresh component) without starting playback.
		SoundManagerV2.CopySoundDataInAudioSource(audioSource,this.soundData[indexClip],true);
	}

	public void ApplyVolume(float volume)
	{
		if( audioSource )
		{
			audioSource.volume = volume;
		}
	}

	public void ApplyVolume()
	{
		switch( soundData[indexClip].soundType )
		{
		case SoundManagerV2.SoundType.Music :
			audioSource.volume = GameManager.Instance.MusicVolume;
			break;
		case SoundManagerV2.SoundType.FxSound :
			audioSource.volume = GameManager.Instance.FxVolume;
			break;
		case SoundManagerV2.SoundType.Voices :
			audioSource.volume = GameManager.Instance.VoiceVolume;
			break;
		}
	}

	public void ApplySoundData(SoundManagerV2.SoundManagerData[] soundData)
	{
		this.soundData = soundData;
	}

	public void PlaySoundList()
	{
		audioSource.Play();
		enabled = true;
	}
	
	public void StopSoundList()
	{
		audioSource.Stop();
		
		// Stopping also moves to the next entry, so a later PlaySoundList begins with the one
		// after the stopped clip.
		if( (indexClip + 1) >= soundData.Length )
		{
			indexClip = 0;
		}
		else
		{
			indexClip += 1;
		}
		
		SoundManagerV2.CopySoundDataInAudioSource(audioSource,soundData[indexClip],true);
		
		enabled = false;
	}
	
	public void StopSoundList(bool reset)
	{
		audioSource.Stop();
		
		// Without reset the same entry is reloaded and replays from its start.
		if( reset )
		{
			indexClip = 0;
		}
		
		SoundManagerV2.CopySoundDataInAudioSource(audioSource,soundData[indexClip],true);
		
		enabled = false;
	}
	
	public void PauseSoundList()
	{
		audioSource.Pause();
		
		isPause = true;
		
		enabled = false;
	}
	
	public void CancelPause()
	{
		if( isPause )
		{
			isPause = false;
			

			audioSource.Play();
			enabled = true;
		}
	}
}
