/*
 * Adds one AudioSource per inspector Sound entry to its own GameObject and configures each from
 * that entry's clip and audio settings. Each source is indexed by tag together with a category.
 * The category decides which GameManager volume a source takes at setup, and which sources the
 * volume-change methods and StopAllMusic affect. Setup runs once, from Start, in the first
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using System.Linq;

public class SoundManager : MonoBehaviour 
{
	#region Sound
	// classe d'enumeration
	public enum SoundSettings { Music, FxSound, FxSoundOneShot, VoiceSound };

	// Class Data 
	public class SoundData{
		
		public AudioSource audioSource;
		/// <summary>
		/// The category picks the volume setting. FxSound and FxSoundOneShot both use the FX
		/// volume.
		/// </summary>
		public SoundSettings soundSetting;
		public SoundAudioSettings audioSettings; // classe contenant les réglages audio du son

		public SoundData()
		{

		}
		public SoundData(AudioSource _audioSource, SoundSettings _soundSetting, SoundAudioSettings _audioSettings){
			
			audioSource = _audioSource;
			soundSetting = _soundSetting;
			audioSettings = _audioSettings;
		}
		/// <summary>
		/// Copies field by field. The AudioSource and settings objects are shared references, not
		/// duplicated.
		/// </summary>
		public SoundData(SoundData _soundData)
		{
			audioSource = _soundData.audioSource;
			soundSetting = _soundData.soundSetting;
			audioSettings = _soundData.audioSettings;
		}
	}

	// Pour étoffer la classe Sound
	// Class regroupant les données chargeable dans l'éditeur
	[System.Serializable]
	public class SoundLoadingSettings{
		/// <summary>
		/// Used as the key in AudioSourceDatabase, so a repeated tag makes Dictionary.Add throw
		/// during setup.
		/// </summary>
		public string soundTag; // tag de la source audio que l'on doit récupérer
		public AudioClip audioClip; // son lier à l'audio source
		public SoundSettings soundSetting; // enum pour définir les réglage du volume

	}
	//Classe regroupant tous les choix possible pour la musique
	[System.Serializable]
	public class SoundAudioSettings{
		
		public bool loop;
		public float priority;

		[Header("3D Settings")]
		public float dopplerLevel = 1.0f;
		public float minDistance = 1.0f;
		public float maxDistance = 500.0f;
	}
	// Classe des sons
	[System.Serializable]
	public class Sound{
		public SoundLoadingSettings loadSettings;
		public SoundAudioSettings audioSettings;
		
		
	}
	#endregion
	[SerializeField]
	Sound[] sounds;

	Dictionary<string,SoundData> AudioSourceDatabase;
	Dictionary<string,List<GameObject>> AudioRefGameObject;

	static SoundManager instance = null;

	void Start()
	{
		//----------- Singleton --------- //
		if ( instance == null )
		{
			instance = this;
			instance.Initialized();
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);  // on supprime le doublon
		}
		// ------ FIN SINGLETON ------ //
	}

	public void ChangeMusicVolume()
	{
		foreach( KeyValuePair<string,SoundData> sound in AudioSourceDatabase)
		{
			if ( sound.Value.soundSetting == SoundSettings.Music )
			{
				// Reads the current GameManager setting, so call this after changing MusicVolume
				// to apply it to every Music source.
				sound.Value.audioSource.volume = GameManager.Instance.MusicVolume;
			}
		}
	}

	public void ChangeFxVolume()
	{
		foreach( KeyValuePair<string,SoundData> sound in AudioSourceDatabase)
		{
			if ( sound.Value.soundSetting == SoundSettings.FxSound || sound.Value.soundSetting == SoundSettings.FxSoundOneShot )
			{
				sound.Value.audioSource.volume = GameManager.Instance.FxVolume;
			}
		}
	}

	public void ChangeVoiceVolume()
	{
		foreach( KeyValuePair<string,SoundData> sound in AudioSourceDatabase)
		{
			if ( sound.Value.soundSetting == SoundSettings.VoiceSound )
			{
				sound.Value.audioSource.volume = GameManager.Instance.VoiceVolume;
			}
		}
	}

	void Initialized()
	{
		AudioSourceDatabase = new Dictionary<string, SoundData>();
		AudioRefGameObject = new Dictionary<string, List<GameObject>>();

		AudioInitialisation();
	}
	void AudioInitialisation()
	{
		// The order matters: the AudioSource components must exist before InitAudioSource reads
		// them back by index.
		CreateAudioSource();
		InitAudioSource();
	}

	void CreateAudioSource()
	{
		for( int i = 0; i < sounds.Length; i++)
		{
			// One component per entry, so sounds[i] pairs with the i-th AudioSource from
			// GetComponents, as long as the object carries no other AudioSource.
			gameObject.AddComponent<AudioSource>();
		}
	}
	//vérifie si un gameObject est deja en instance
	bool CheckGameObjectRef(GameObject _ref)
	{
		// Searches every tag's list and returns true if the object is registered under any sound.
		foreach ( KeyValuePair<string,List<GameObject>> sound in AudioRefGameObject)
		{
			if ( sound.Value.Contains(_ref) )
			{
				return true;
			}
		}
		
		return false;
	}

	public void StopAllMusic()
	{
		foreach ( KeyValuePair<string,SoundData> sound in AudioSourceDatabase)
		{
			if ( sound.Value.soundSetting == SoundSettings.Music )
			{
				sound.Value.audioSource.Stop();
			}
		}
	}
	//vérifie si un gameObject est deja en instance à partir de son nom de clé
	bool CheckGameObjectRef(string _SoundName,GameObject _ref)
	{
		// Throws KeyNotFoundException if no list exists for the tag.
		return AudioRefGameObject[_SoundName].Contains(_ref);
	}

	void InitAudioSource()
	{
		if(GetComponents<AudioSource>() != null)
		{
			AudioSource[] AudioSources = GetComponents<AudioSource>();
		
			int indexComponents = 0;
			for( int i = 0; i < sounds.Length; i++)
			{
				AudioSources[indexComponents].clip = sounds[i].loadSettings.audioClip;
				AudioSources[indexComponents].loop = sounds[i].audioSettings.loop;
				// Disabled so that no sound starts by itself; playback is left to callers using
				// the sources.
				AudioSources[indexComponents].playOnAwake = false;
				AudioSources[indexComponents].dopplerLevel =  sounds[i].audioSettings.dopplerLevel;
				AudioSources[indexComponents].minDistance = sounds[i].audioSettings.minDistance;
				AudioSources[indexComponents].maxDistance = sounds[i].audioSettings.maxDistance;

				// Only the starting volume comes from here. For example, a VoiceSound entry starts
				// at GameManager's VoiceVolume and later follows ChangeVoiceVolume.
				switch(sounds[i].loadSettings.soundSetting)
				{
				case SoundManager.SoundSettings.Music:
					AudioSources[indexComponents].volume = GameManager.Instance.MusicVolume;
					break;
				case SoundManager.SoundSettings.FxSound:
					AudioSources[indexComponents].volume = GameManager.Instance.FxVolume;
					break;
				case SoundManager.SoundSettings.FxSoundOneShot:
					AudioSources[indexComponents].volume = GameManager.Instance.FxVolume;
					break;
				case SoundManager.SoundSettings.VoiceSound:
					AudioSources[indexComponents].volume = GameManager.Instance.VoiceVolume;
					break;
				}

				AudioSourceDatabase.Add(sounds[i].loadSettings.soundTag, new SoundData(AudioSources[indexComponents],
				                                                                       sounds[i].loadSettings.soundSetting, 
				                                                                       sounds[i].audioSettings));

				// indexComponents always equals i here, which keeps each source in step with its
				// sound entry.
				indexComponents += 1;
			}
		}
	}
}
