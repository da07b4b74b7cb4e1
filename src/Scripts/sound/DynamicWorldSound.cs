/*
 * Sets a sound's volume from the distance between this object and the nearer of two player
 * references. Pooled sounds are configured through AddDynamicSound and started with PlaySound.
 * When their clip ends without a pause, Update hands them back to the pool through StopSound.
 * Objects with isInitAtStart instead set up and start their own AudioSource on their first Update.
 * When the game is not solo, they then rescale that volume every frame. volumeMax holds the
 * GameManager volume that ApplyVolume picks by sound type, and it bounds the distance volume.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class DynamicWorldSound : MonoBehaviour 
{
	#region VARIABLES
	
	AudioSource audioSource;

	SoundManagerV2.WorldSound worldSound; //structure container de donnée

	[SerializeField]
	SoundManagerV2.SoundType soundType;

	SoundManagerV2.SoundManagerData soundData;

	string worldListName;
	Transform originalParent;

	float volume;
	float volumeMax = 1.0f;
	bool isPause;
	
	// GameObject volume
	GameObject[] player;

	// Internal Variable 
	bool initialize;

	/// <summary>
	/// Picks the mode: true uses the AudioSource already on the object and the serialized
	/// soundType; false waits for AddDynamicSound and PlaySound.
	/// </summary>
	[SerializeField]
	private bool isInitAtStart;
	#endregion
	
	// Use this for initialization
	void Awake () 
	{



		player = new GameObject[2];
		
		if( !isInitAtStart )
		{
			// Adds a separate AudioSource for pooled use and keeps Update off until PlaySound
			// enables it.
			audioSource = gameObject.AddComponent<AudioSource>();
			
			enabled = false;
		}	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( isInitAtStart )
		{
			UpdateOnStartSound();
		}
		else
		{
			UpdateDynamicSound();
		}
	}
	
	public void AddDynamicSound(SoundManagerV2.WorldSound worldSound,SoundManagerV2.SoundManagerData soundData,string worldListName, Transform parent)
	{
		this.worldSound = worldSound;
		this.soundData = soundData;
		this.worldListName = worldListName;
		originalParent = parent;
		
		// Relies on Awake having run, since audioSource is only assigned there when isInitAtStart
		// is false.
		SoundManagerV2.CopySoundDataInAudioSource(audioSource,soundData,true);
	}
	
	public void AddDynamicSound(SoundManagerV2.WorldSound worldSound, string worldListName, Transform parent)
	{
		this.worldSound = worldSound;
		this.soundData = worldSound.soundData;
		this.worldListName = worldListName;
		originalParent = parent;
		
		SoundManagerV2.CopySoundDataInAudioSource(audioSource,soundData,true);
	}

	public void ApplyVolume(float volume)
	{
		volumeMax = volume;
	}

	public void ApplyVolume()
	{
		if( isInitAtStart )
		{
			switch( soundType )
			{
			case SoundManagerV2.SoundType.Music :
				volumeMax = GameManager.Instance.MusicVolume;
				break;
			case SoundManagerV2.SoundType.FxSound :
				volumeMax = GameManager.Instance.FxVolume;
				break;
			case SoundManagerV2.SoundType.Voices :
				volumeMax = GameManager.Instance.VoiceVolume;
				break;
			}
		}
		else
		{
			switch( worldSound.soundData.soundType )
			{
			case SoundManagerV2.SoundType.Music :
				volumeMax = GameManager.Instance.MusicVolume;
				break;
			case SoundManagerV2.SoundType.FxSound :
				volumeMax = GameManager.Instance.FxVolume;
				break;
			case SoundManagerV2.SoundType.Voices :
				volumeMax = GameManager.Instance.VoiceVolume;
				break;
			}
		}
	}
	
	// System de son Dynamic
	public void PlaySound()
	{
		enabled = true;
		isPause = false;

		player[0] = GameManager.Instance.GetCamRef(Player.Player1);
		player[1] = GameManager.Instance.GetCamRef(Player.Player2);
		
		if( worldSound.worldSoundType == SoundManagerV2.WorldSoundType.Dynamic )
		{
			float distance = 0.0f;
			// The Player2 reference may be null, and only then is the distance measured to Player1
			// alone.
			if( player[1] != null )
			{
				if( Vector3.Distance(transform.position,player[0].transform.position) > Vector3.Distance(transform.position,player[1].transform.position) )
				{
					distance = Vector3.Distance(transform.position,player[1].transform.position);
				}
				else
				{
					distance = Vector3.Distance(transform.position,player[0].transform.position);
				}
			}
			else
			{
				distance = Vector3.Distance(transform.position,player[0].transform.position);
			}

			if( distance > soundData.soundSettings.maxDistance )
			{
				volume = 0;
				audioSource.volume = volume;
			}
			else
			{
				// Linear falloff from volumeMax: with volumeMax 1, maxDistance 10 and distance 4,
				// the volume is 1 - 0.4 = 0.6.
				float distMaxSound = distance /soundData.soundSettings.maxDistance;
				
				distMaxSound = volumeMax -  distMaxSound;
				
				if( distMaxSound > volumeMax ) distMaxSound = volumeMax;
				
				volume = distMaxSound;
				audioSource.volume = volume;
			}
		}
		// volumeMax is refreshed after the starting volume is set, so the new value only shows in
		// later Update frames.
		ApplyVolume();
		
		audioSource.PlayOneShot(audioSource.clip);
	}
	
	public void StopSound()
	{
		enabled = false;
		audioSource.Stop();
		isPause = false;
		// The object is moved back to the origin after it is handed to the pool.
		SoundManagerV2.ReturnToPool(worldListName,gameObject,originalParent);
		transform.position = Vector3.zero;
	}
	
	public void PauseSound()
	{
		if( audioSource.isPlaying )
		{
			audioSource.Pause();
			isPause = true;
		}
	}
	
	public void CancelPause()
	{
		if(isPause)
		{
			audioSource.Play();
			isPause = false;
		}
	}
	
	void UpdateDynamicSound()
	{
		if( audioSource.isPlaying )
		{
			if( worldSound.worldSoundType == SoundManagerV2.WorldSoundType.Dynamic )
			{
				float distance = 0.0f;
				if( player[1] != null )
				{
					if( Vector3.Distance(transform.position,player[0].transform.position) > Vector3.Distance(transform.position,player[1].transform.position) )
					{
						distance = Vector3.Distance(transform.position,player[1].transform.position);
					}
					else
					{
						distance = Vector3.Distance(transform.position,player[0].transform.position);
					}
				}
				else
				{
					distance = Vector3.Distance(transform.position,player[0].transform.position);
				}
				
				if( distance > soundData.soundSettings.maxDistance )
				{
					volume = 0;
					audioSource.volume = volume;
				}
				else
				{
					float distMaxSound = distance /soundData.soundSettings.maxDistance;
					
					distMaxSound = volumeMax -  distMaxSound;
					
					if( distMaxSound > volumeMax ) distMaxSound = volumeMax;
					
					volume = distMaxSound;
					audioSource.volume = volume;
				}
			}
		}
		else
		{
			// A clip that ended on its own sends the object back to the pool, but a paused one is
			// kept.
			if( !isPause )
			{
				if( !audioSource.isPlaying )
				{
					StopSound();
				}
			}
		}
	}
	
	void UpdateOnStartSound()
	{
		if( isInitAtStart )
		{
			// The initialize flag makes this setup run only on the first Update.
			if( !initialize )
			{
				player[0] = GameManager.Instance.GetCamRef(Player.Player1);
				player[1] = GameManager.Instance.GetCamRef(Player.Player2);
	
				audioSource = GetComponent<AudioSource>();
	
				switch( soundType )
				{
				case SoundManagerV2.SoundType.Music :
					volumeMax = GameManager.Instance.MusicVolume;
					break;
				case SoundManagerV2.SoundType.FxSound :
					volumeMax = GameManager.Instance.FxVolume;
					break;
				case SoundManagerV2.SoundType.Voices :
					volumeMax = GameManager.Instance.VoiceVolume;
					break;
				}

				if( !GameManager.Instance.IsSolo )
				{
					// In non-solo games the source is made fully 2D, so the distance falloff below
					// is what sets the volume.
					audioSource.spatialBlend = 0.0f;
				}
	
				SoundManagerV2.RefOtherAudioSource(audioSource,soundType);
	
				audioSource.Play();
				initialize = true;
			}
		}
	
		if(!GameManager.Instance.IsSolo)
		{
			float distMax = 0.0f;
			
			// If a camera reference is missing, the player object is used instead.
			if( player[0] == null )
			{
				player[0] = GameManager.Instance.GetPlayerRef(Player.Player1);
			}
			if( player[1] == null )
			{
				player[1] = GameManager.Instance.GetPlayerRef(Player.Player2);
			}
			if( player[1] != null ) 
			{
				if( Vector3.Distance(transform.position,player[0].transform.position) > Vector3.Distance(transform.position,player[1].transform.position) )
				{
					distMax = Vector3.Distance(transform.position,player[1].transform.position);
				}
				else
				{
					distMax = Vector3.Distance(transform.position,player[0].transform.position);
				}
			}
			else // s'il n'y a qu'un seul joueur present
			{
				distMax = Vector3.Distance(transform.position,player[0].transform.position);
			}
			
			// Uses the AudioSource's own maxDistance here, not the one in soundData.
			if( distMax > audioSource.maxDistance ) // si la distance du player par rapport a la source sonore est plus grande que celle de l'audio set-up
			{
				volume = 0;
				audioSource.volume = volume;
			}
			else if( distMax < audioSource.maxDistance )
			{
				// Falloff from 1, then capped: with maxDistance 20 and distance 5 it gives 0.75,
				// lowered to volumeMax if that is 0.6. At exactly maxDistance neither branch runs
				// and the volume is left unchanged.
				float distMaxSound = distMax /audioSource.maxDistance;
				
				distMaxSound = 1 -  distMaxSound;
				
				if( distMaxSound > volumeMax ) distMaxSound = volumeMax;
				
				volume = distMaxSound;
				audioSource.volume = volume;
			}
		}
	}
}
