/*
 * Loads the inspector-configured sounds into static lookup tables at startup and exposes static
 * calls to play, stop, pause and re-volume them. Initialization turns each entry of sounds into an
 * AudioSource on this object keyed by name. It turns each playlist into a child object with a
 * PlayListData component, keyed by its 1-based position, and each 2D world entry into a pool of
 * DynamicWorldSound objects keyed by worldName. The static methods read only those tables, so they
 * rely on Initialization having run, which Start does for the first manager, while later
 * duplicates destroy themselves. Playlist changes are faded out in Update over several frames, and
 * the Change…Volume methods push GameManager's category volumes to every registered source.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SoundManagerV2 : MonoBehaviour
{
  #region enum

  /// <summary>
  /// Category that picks which GameManager volume (MusicVolume, FxVolume or VoiceVolume) the
  /// Change…Volume methods assign to a source.
  /// </summary>
  public enum SoundType
  {
    Music = 0,
    FxSound,
    Voices
  }

  public enum WorldSoundType
  {
    World2D = 0,
    World3D,
    Dynamic
  }
  /// <summary>
  /// Playlist keys as built by InitSoundData, which numbers playlists from 1 in the order of
  /// playListsData, so Title is the first entry and Gameplay the second.
  /// </summary>
  public static class SoundList { public const int Title = 1, Gameplay = 2; }
  #endregion

  #region class SoundSettings
  /// <summary>
  /// Per-sound AudioSource parameters that CopySoundDataInAudioSource writes onto a source;
  /// priority is stored as a float and truncated to int there.
  /// </summary>
  [System.Serializable]
  public class SoundSettings
  {
    [Header("Basic sound settings")]
    public float priority = 128;
    public float pitch = 1;
    public float stereoPan = 0;
    public float spatialBlend = 0;
    public float reverbZone = 1;

    [Header("3D sound settings")]
    public float dopplerLevel = 1;
    public float spread = 0;
    public float minDistance = 1;
    public float maxDistance = 500;
    public AudioRolloffMode volumeRollof;

    /// <summary>
    /// Resets to the same values as the field initializers; volumeRollof is left at the enum's zero
    /// value.
    /// </summary>
    public SoundSettings()
    {
      priority = 128;
      pitch = 1;
      stereoPan = 0;
      spatialBlend = 0;
      reverbZone = 1;

      dopplerLevel = 1;
      spread = 0;
      minDistance = 1;
      maxDistance = 500;
    }

    /// <summary>
    /// Field-by-field copy, so the new settings can be changed without touching the object they
    /// came from.
    /// </summary>
    public SoundSettings(SoundSettings newSoundSettings)
    {
      priority = newSoundSettings.priority;
      pitch = newSoundSettings.pitch;
      stereoPan = newSoundSettings.stereoPan;
      spatialBlend = newSoundSettings.spatialBlend;
      reverbZone = newSoundSettings.reverbZone;

      dopplerLevel = newSoundSettings.dopplerLevel;
      spread = newSoundSettings.spread;
      minDistance = newSoundSettings.minDistance;
      maxDistance = newSoundSettings.maxDistance;
      volumeRollof = newSoundSettings.volumeRollof;
    }
  }
  #endregion

  #region class SoundManagerData
  /// <summary>
  /// One named sound as configured in the inspector; name is the key used by PlaySound, StopSound,
  /// playlists and world entries.
  /// </summary>
  [System.Serializable]
  public class SoundManagerData
  {
    public string name;
    public AudioClip audioClip;
    public bool isLoop;
    public SoundType soundType;
    public SoundSettings soundSettings = new SoundSettings();

    public SoundManagerData()
    {
      soundSettings = new SoundSettings();
    }

    /// <summary>
    /// Copies the clip and flags and deep-copies soundSettings; the clip itself stays a shared
    /// asset reference.
    /// </summary>
    public SoundManagerData(SoundManagerData soundManagerData)
    {
      name = soundManagerData.name;
      audioClip = soundManagerData.audioClip;
      isLoop = soundManagerData.isLoop;
      soundType = soundManagerData.soundType;
      soundSettings = new SoundSettings(soundManagerData.soundSettings);
    }

    /// <summary>
    /// Same copy under a different name, giving a second entry built from an existing sound.
    /// </summary>
    public SoundManagerData(SoundManagerData soundManagerData, string nameClone)
    {
      name = nameClone;
      audioClip = soundManagerData.audioClip;
      isLoop = soundManagerData.isLoop;
      soundType = soundManagerData.soundType;
      soundSettings = new SoundSettings(soundManagerData.soundSettings);
    }
  }
  #endregion

  #region class WorldSound
  /// <summary>
  /// Inspector entry for a pool of world sound objects: worldName keys the pool, soundName selects
  /// the sound and nbInstance sets how many objects are created.
  /// </summary>
  [System.Serializable]
  public class WorldSound
  {
    public string worldName;
    public string soundName;
    public int nbInstance;

    public WorldSoundType worldSoundType;
    public SoundManagerData soundData;

    public WorldSound()
    {
      nbInstance = 10;
      soundData = new SoundManagerData();
    }

    /// <summary>
    /// Unlike the SoundManagerData copy constructor, soundData here is the same object as in the
    /// source entry, not a copy; a null one is replaced by a fresh default.
    /// </summary>
    public WorldSound(WorldSound worldSound)
    {
      worldName = worldSound.worldName;
      soundName = worldSound.soundName;
      nbInstance = worldSound.nbInstance;
      worldSoundType = worldSound.worldSoundType;
      if(worldSound.soundData!=null)
      {
        soundData = worldSound.soundData;
      }
      else
      {
        soundData = new SoundManagerData();
      }
    } 
  }
  #endregion

  #region class PlayList

  /// <summary>
  /// Ordered sound names that InitSoundData resolves through the sound table when it builds a
  /// playlist.
  /// </summary>
  [System.Serializable]
  public class PlayList
  {
    public List<string> list;

    public PlayList()
    {
      list = new List<string>();
    }

    public PlayList(PlayList playList)
    {
      list = new List<string>(playList.list);
    }
  }
  #endregion

  #region class AudioSourceData
  /// <summary>
  /// Pairs an AudioSource with its category so volume changes can pick the right GameManager value.
  /// </summary>
  [System.Serializable]
  public class AudioSourceData
  {
    public AudioSource audioSource;
    public SoundType soundType;

    public AudioSourceData()
    {
      audioSource = new AudioSource();
    }

    public AudioSourceData(AudioSourceData newData)
    {
      audioSource = newData.audioSource;
      soundType = newData.soundType;
    }

    public AudioSourceData(AudioSource newAudioSource, SoundType soundType)
    {
      audioSource = newAudioSource;
      this.soundType = soundType;
    }
  }

  #endregion
  #region  variables
  /// <summary>
  /// Fade progress per second during a playlist switch; Update compares the accumulated amount with
  /// the music volume, so a volume of 0.8 fades out in 0.8 / 0.2 = 4 seconds.
  /// </summary>
  const float fadeTimerRate = 0.2f;
  [SerializeField]
  GameObject soundManagerPrefab;

  [SerializeField]
  [HideInInspector]
  public List<string> soundsName;
  
  [HideInInspector]
  [SerializeField]
  public List<SoundManagerData> sounds;
  
  [SerializeField]
  [HideInInspector]
  public List<PlayList> playListsData;
  
  [HideInInspector]
  [SerializeField]
  public List<WorldSound> world2DSoundListData;
  
  [HideInInspector]
  [SerializeField]
  public List<WorldSound> world3DSoundListData;
  #endregion

  #region private data

  /// <summary>
  /// Static tables filled by Initialization; most static methods index them without null checks, so
  /// Initialization must run first.
  /// </summary>
  static Dictionary<string, SoundManagerData> soundData;
  static Dictionary<string, AudioSourceData> audioSourceData;
  static Dictionary<string, List<GameObject>> world2DSoundData;
  static Dictionary<string, List<GameObject>> world3DSoundData;
  /// <summary>
  /// Playlist objects keyed by their position in playListsData plus one.
  /// </summary>
  static Dictionary<int, GameObject> playsListRef;
  /// <summary>
  /// Null until the first playlist starts; nextPlayList holds the target of a switch in progress.
  /// </summary>
  static int? currentPlayList;
  static int? nextPlayList;
  /// <summary>
  /// Accumulated fade amount of the current switch, set back to 0 when the switch completes.
  /// </summary>
  static float updateTimerList;
  static bool isSwitching = false;
  static Dictionary<string, GameObject> parentList;
  /// <summary>
  /// Sources registered from outside through RefOtherAudioSource; Initialization keeps this list if
  /// it already exists.
  /// </summary>
  static List<AudioSourceData> otherAudioSources;
  #endregion

  #region Singleton

  static SoundManagerV2 instance = null;
  public static SoundManagerV2 Instance
  {
    get
    {
      // The scene's own manager when its Start has not run yet: its Start sets it up
      if (instance == null)
        instance = FindObjectOfType<SoundManagerV2>();
      if (instance == null)
      {
        GameObject soundObject = Instantiate(instance.soundManagerPrefab);
        soundObject.name = "SoundManager";
        instance = soundObject.GetComponent<SoundManagerV2>();
        instance.Initialization();
        DontDestroyOnLoad(instance);
      }
      
      return instance;
     }
  }
   
  void Start()
  {
    // The first manager to start, or the one Instance already found, becomes the persistent
    // instance; any later copy, such as one in a reloaded scene, destroys itself so the static
    // tables are not rebuilt.
    if (instance == null || instance == this)
    {
      instance = this;

      instance.Initialization();

      // No playlist is current yet, so Title starts directly; the three category volumes are then
      // applied to the newly built sources.
      PlaySoundList(SoundList.Title);

      ChangeFxVolume();
      ChangeVoiceVolume();
      ChangeMusicVolume();

      DontDestroyOnLoad(instance);
    }
    else
    {
      Destroy(gameObject);
    }
  }

  void Update()
  {
    if(isSwitching)
    {
      // Linear fade: the old playlist plays at MusicVolume minus the accumulated amount, so it
      // reaches 0 when the amount reaches MusicVolume.
      updateTimerList += Time.deltaTime * fadeTimerRate;
      if(updateTimerList >= GameManager.Instance.MusicVolume)
      {
        isSwitching = false;
        updateTimerList = 0;
        // Switch completes: the target playlist starts with its normal volume, and the old one is
        // stopped and has its volume applied again without the fade value.
        playsListRef[nextPlayList.Value].GetComponent<PlayListData>().PlaySoundList();
        playsListRef[nextPlayList.Value].GetComponent<PlayListData>().ApplyVolume();
        playsListRef[currentPlayList.Value].GetComponent<PlayListData>().StopSoundList();
        playsListRef[currentPlayList.Value].GetComponent<PlayListData>().ApplyVolume();
        currentPlayList = nextPlayList;
      }
      else
      {
        playsListRef[currentPlayList.Value].GetComponent<PlayListData>().ApplyVolume(GameManager.Instance.MusicVolume - updateTimerList);
      }
    }
  }
  #endregion

  #region AudioSource method
  /// <summary>
  /// Copies the stored settings onto a source; with copyClip false the source keeps its current
  /// clip, and a null argument makes the call do nothing.
  /// </summary>
  public static void CopySoundDataInAudioSource(AudioSource audioSource, SoundManagerData soundData, bool copyClip)
  {
    if(soundData != null && audioSource != null)
    {
      if(copyClip)
        audioSource.clip = soundData.audioClip;
      audioSource.loop = soundData.isLoop;
      // Truncation: a priority of 128.9 becomes 128.
      audioSource.priority = (int)soundData.soundSettings.priority;
      audioSource.pitch = soundData.soundSettings.pitch;
      audioSource.panStereo = soundData.soundSettings.stereoPan;
      audioSource.spatialBlend = soundData.soundSettings.spatialBlend;
      audioSource.reverbZoneMix = soundData.soundSettings.reverbZone;
      audioSource.dopplerLevel = soundData.soundSettings.dopplerLevel;
      audioSource.spread = soundData.soundSettings.spread;
      audioSource.rolloffMode = soundData.soundSettings.volumeRollof;
      audioSource.minDistance = soundData.soundSettings.minDistance;
      audioSource.maxDistance = soundData.soundSettings.maxDistance;
    }
  }
  #endregion

  #region Sound

  public static void Play2DSoundOnTransform(string worldListName, Transform parent)
  {
    if(world2DSoundData.ContainsKey(worldListName) && world2DSoundData[worldListName].Count>0)
    {
    }
  }
  /// <summary>
  /// Takes the first idle object of the pool, moves it to the point and plays it, removing it from
  /// the pool until ReturnToPool adds it back; an unknown name or an empty pool plays nothing.
  /// </summary>
  public static void Play2DSoundAtPoint(string worldListName, Vector3 point)
  {
    if(world2DSoundData.ContainsKey(worldListName) && world2DSoundData[worldListName].Count>0)
    {
      world2DSoundData[worldListName][0].transform.position = point;
      world2DSoundData[worldListName][0].GetComponent<DynamicWorldSound>().PlaySound();
      world2DSoundData[worldListName].RemoveAt(0);
    }
  }
  
  /// <summary>
  /// Uses only the clip and current volume of the registered source named soundList;
  /// PlayClipAtPoint plays them on a temporary object at the point, and the source's other settings
  /// are not passed on.
  /// </summary>
  public static void Play3DSoundAtPoint(string soundList, Vector3 point)
  {
    if(audioSourceData.ContainsKey(soundList))
    {
      AudioSource.PlayClipAtPoint(audioSourceData[soundList].audioSource.clip, point, audioSourceData[soundList].audioSource.volume);
    }
  }
  
  /// <summary>
  /// Play the desired sound once.
  /// </summary>
  /// <param name="soundName"></param>
  public static void PlaySound(string soundName)
  {
    if(audioSourceData.ContainsKey(soundName))
    {
      // PlayOneShot lets repeated calls overlap on the same source instead of restarting it; an
      // unknown name is ignored.
      audioSourceData[soundName].audioSource.PlayOneShot(audioSourceData[soundName].audioSource.clip);
    }
  }

  /// <summary>
  /// Play the desired song (stop or switch if there already a list played and they are not the same)
  /// </summary>
  /// <param name="indexList"></param>
  public static void PlaySoundList(int indexList)
  {
    // Unknown indices are ignored.
    if(playsListRef.ContainsKey(indexList))
    {
      //Soit la liste est différente, donc on switch.
      if(currentPlayList!=null)
      {
        // A different list only marks the switch, and Update later fades the current list out and
        // starts the new one. Calling again mid-switch retargets nextPlayList and keeps the fade
        // progress, and the list already playing is left as it is.
        if(indexList != currentPlayList)
        {
          isSwitching = true;
          nextPlayList = indexList;
        }
      }

      //Soit la liste en cours est null.
      else if(indexList != currentPlayList)
      {
        // No list is current yet, so the new one starts at once without a fade.
        playsListRef[indexList].GetComponent<PlayListData>().PlaySoundList();
        currentPlayList = indexList;
      }
    }
  }

  /// <summary>
  /// This method and the next two act on the current playlist only and do nothing before a playlist
  /// has started.
  /// </summary>
  public static void StopCurrentPlayList()
  {
    if(currentPlayList != null)
      playsListRef[currentPlayList.Value].GetComponent<PlayListData>().StopSoundList();
  }

  public static void PauseCurrentPlayList()
  {
    if(currentPlayList != null)
      playsListRef[currentPlayList.Value].GetComponent<PlayListData>().PauseSoundList();
  }
  
  public static void CancelPauseCurrentPlayList()
  {
    if(currentPlayList != null)
      playsListRef[currentPlayList.Value].GetComponent<PlayListData>().CancelPause();
  }
  
  /// <summary>
  /// Stop the desired song sound.
  /// </summary>
  /// <param name="soundName"></param>
  public static void StopSound(string soundName)
  {
    if(audioSourceData.ContainsKey(soundName))
    {
      audioSourceData[soundName].audioSource.Stop();
    }
  }

  /// <summary>
  /// Return the object to the poll for reuse later.
  /// </summary>
  /// <param name="worldBankName"></param>
  /// <param name="soundObject"></param>
  public static void ReturnToPool(string worldBankName, GameObject soundObject, Transform originalParent)
  {
    // The object goes back under its original parent and gets the current volume, since volume
    // changes only reach pooled objects, then becomes available again; an unknown bank name leaves
    // it out of every pool.
    if(world2DSoundData.ContainsKey(worldBankName))
    {
      soundObject.transform.SetParent(originalParent);
      soundObject.GetComponent<DynamicWorldSound>().ApplyVolume();
      world2DSoundData[worldBankName].Add(soundObject);
    }
  }
  
  /// <summary>
  /// Sets FxVolume on FX sources among the name-keyed and external sources, and calls ApplyVolume
  /// on every pooled world sound and on the current playlist whatever their category; the null
  /// checks let it run before Initialization.
  /// </summary>
  public static void ChangeFxVolume()
  {
    //Pool AudioSource
    if(audioSourceData!= null)
      foreach(KeyValuePair<string, AudioSourceData> entry in audioSourceData)
        if(entry.Value.soundType == SoundType.FxSound)
          entry.Value.audioSource.volume = GameManager.Instance.FxVolume;
    
    //Pool for world 2D sound
    if(world2DSoundData!= null)
      foreach(KeyValuePair<string, List<GameObject>> entry in world2DSoundData)
        for(int i=0; i< entry.Value.Count; i++)
          entry.Value[i].GetComponent<DynamicWorldSound>().ApplyVolume();

    //Play list
    if(playsListRef != null && currentPlayList != null)
      playsListRef[currentPlayList.Value].GetComponent<PlayListData>().ApplyVolume();

    //Manual AudioSource
    if(otherAudioSources!=null)
      for(int i=0; i<otherAudioSources.Count; i++)
        if(otherAudioSources[i].soundType == SoundType.FxSound)
          otherAudioSources[i].audioSource.volume = GameManager.Instance.FxVolume;
  }
  
  /// <summary>
  /// Same pattern as ChangeFxVolume for the Voices category and VoiceVolume.
  /// </summary>
  public static void ChangeVoiceVolume()
  {
    //Pool AudioSource
    if(audioSourceData!= null)
      foreach(KeyValuePair<string, AudioSourceData> entry in audioSourceData)
        if(entry.Value.soundType == SoundType.Voices)
          entry.Value.audioSource.volume = GameManager.Instance.VoiceVolume;
    
    //Pool for world 2D sound
    if(world2DSoundData!= null)
      foreach(KeyValuePair<string, List<GameObject>> entry in world2DSoundData)
        for(int i=0; i< entry.Value.Count; i++)
          entry.Value[i].GetComponent<DynamicWorldSound>().ApplyVolume();

    //Play list
    if(playsListRef != null && currentPlayList != null)
      playsListRef[currentPlayList.Value].GetComponent<PlayListData>().ApplyVolume();

    //Manual AudioSource
    if(otherAudioSources!=null)
      for(int i=0; i<otherAudioSources.Count; i++)
        if(otherAudioSources[i].soundType == SoundType.Voices)
          otherAudioSources[i].audioSource.volume = GameManager.Instance.VoiceVolume;
  }
  
  /// <summary>
  /// Same pattern for Music; Start calls all three methods once so the new sources begin at
  /// GameManager's volumes.
  /// </summary>
  public static void ChangeMusicVolume()
  {
    //Pool AudioSource
    if(audioSourceData!= null)
      foreach(KeyValuePair<string, AudioSourceData> entry in audioSourceData)
        if(entry.Value.soundType == SoundType.Music)
          entry.Value.audioSource.volume = GameManager.Instance.MusicVolume;
    
    //Pool for world 2D sound
    if(world2DSoundData!= null)
      foreach(KeyValuePair<string, List<GameObject>> entry in world2DSoundData)
        for(int i=0; i< entry.Value.Count; i++)
          entry.Value[i].GetComponent<DynamicWorldSound>().ApplyVolume();

    //Play list
    if(playsListRef != null && currentPlayList != null)
      playsListRef[currentPlayList.Value].GetComponent<PlayListData>().ApplyVolume();

    //Manual AudioSource
    if(otherAudioSources!=null)
      for(int i=0; i<otherAudioSources.Count; i++)
        if(otherAudioSources[i].soundType == SoundType.Music)
          otherAudioSources[i].audioSource.volume = GameManager.Instance.MusicVolume;
  }

  /// <summary>
  /// Registers an external source so volume, stop, pause and resume calls reach it; the list is
  /// created on first use, so this also works before Initialization.
  /// </summary>
  public static void RefOtherAudioSource(AudioSource refAudioSource, SoundType soundType)
  {
    if(otherAudioSources==null)
      otherAudioSources = new List<AudioSourceData>();

    otherAudioSources.Add(new AudioSourceData(refAudioSource, soundType));
  }

  /// <summary>
  /// Empties the list of registered external sources from back to front; the sources themselves
  /// keep playing.
  /// </summary>
  public static void ClearOtherSoundList()
  { 
    for(int i=otherAudioSources.Count-1;i>=0; i--)
    {
      otherAudioSources.RemoveAt(i);
    }
  }

  /// <summary>
  /// Stops every name-keyed source, every pooled world sound, every playlist rather than just the
  /// current one, and every external source.
  /// </summary>
  public static void StopAllSound()
  {
    //Stop all FX/Music in audio source
    foreach(KeyValuePair<string, AudioSourceData> entry in audioSourceData)
    {
      entry.Value.audioSource.Stop();
    }

    //Stop all World Sound
    foreach(KeyValuePair<string, List<GameObject>> entry in world2DSoundData)
    {
      for(int i=0;i<entry.Value.Count;i++)
      {
        entry.Value[i].GetComponent<DynamicWorldSound>().StopSound();
      }
    }

    //Stop playlist
    foreach(KeyValuePair<int, GameObject> entry in playsListRef)
    {
      entry.Value.GetComponent<PlayListData>().StopSoundList();
    }

    //Stop all other sound
    for(int i=0; i<otherAudioSources.Count; i++)
    {
      otherAudioSources[i].audioSource.Stop();
    }
  }

  /// <summary>
  /// Pauses world sounds, the current playlist and external sources, but not the name-keyed
  /// sources; CancelPauseSound resumes the same set.
  /// </summary>
  public static void PauseAllSound()
  {
    //Pause all World Sound
    foreach(KeyValuePair<string, List<GameObject>> entry in world2DSoundData)
    {
      for(int i=0;i<entry.Value.Count;i++)
      {
        entry.Value[i].GetComponent<DynamicWorldSound>().PauseSound();
      }
    }

    //Pause playlist
    if(currentPlayList != null)
      playsListRef[currentPlayList.Value].GetComponent<PlayListData>().PauseSoundList();

    //Pause all other sound
    for(int i=0; i<otherAudioSources.Count; i++)
    {
      otherAudioSources[i].audioSource.Pause();
    }
  }

  public static void CancelPauseSound()
  {
    //Resume all World Sound
    foreach(KeyValuePair<string, List<GameObject>> entry in world2DSoundData)
    {
      for(int i=0;i<entry.Value.Count;i++)
      {
        entry.Value[i].GetComponent<DynamicWorldSound>().CancelPause();
      }
    }

    //Resume playlist
    if(currentPlayList != null)
      playsListRef[currentPlayList.Value].GetComponent<PlayListData>().CancelPause();

    //Resume all other sound
    for(int i=0; i<otherAudioSources.Count; i++)
    {
      otherAudioSources[i].audioSource.UnPause();
    }
  }

  #endregion

  #region Initialization  

  /// <summary>
  /// Initiaze all the values.
  /// </summary>
  void Initialization()
  {
    // The dictionaries are rebuilt on each call, dropping earlier entries, while otherAudioSources
    // is kept if RefOtherAudioSource already created it.
    soundData = new Dictionary<string, SoundManagerData>();
    world2DSoundData = new Dictionary<string, List<GameObject>>();
    world3DSoundData = new Dictionary<string, List<GameObject>>();
    playsListRef = new Dictionary<int, GameObject>();
    parentList = new Dictionary<string, GameObject>();
    if(otherAudioSources == null)
      otherAudioSources = new List<AudioSourceData>();
    
    audioSourceData = new Dictionary<string, AudioSourceData>();

    InitSoundData();
  }

  /// <summary>
  /// Init the SoundData dictionnary value with the SerializeFields sounds (List)
  /// </summary>
  void InitSoundData()
  {
    // Builds the name-keyed sources first, then playlists, then 2D world pools; the later two look
    // sounds up by name, so every name they use must exist in sounds.
    AudioSource audioSourceTemp = null;

    //Init sound playing outside any loop
    for(int i=0;i<sounds.Count;i++)
    {
      // Dictionary.Add throws on a duplicate name, which stops initialization at that sound.
      soundData.Add(sounds[i].name, sounds[i]);
      
      // One AudioSource component per sound, all on the manager's own object.
      audioSourceTemp = gameObject.AddComponent<AudioSource>();
      CopySoundDataInAudioSource(audioSourceTemp, sounds[i], true);

      audioSourceData.Add(sounds[i].name, new AudioSourceData(audioSourceTemp, sounds[i].soundType));
    }

    //Init Play list
    if(playListsData!= null && playListsData.Count > 0)
    {
      // Playlist objects live under a PlayListPool child of the manager, so they persist with it.
      GameObject playListParentPool = new GameObject();
      playListParentPool.name = "PlayListPool";

      playListParentPool.transform.SetParent(this.transform);
      playListParentPool.transform.localPosition = Vector3.zero;
      parentList.Add("PlayList", playListParentPool);

      GameObject tempPlayList = null;
      PlayListData tempPlayListData = null;
      SoundManagerData[] listTemp = null;
      for(int i=0;i<playListsData.Count;i++)
      {
        tempPlayList = new GameObject();
        listTemp = new SoundManagerData[playListsData[i].list.Count];
        for(int j=0;j<listTemp.Length;j++)
        {
          // Each playlist gets its own copies of the sound data, so changing a playlist's copy
          // leaves the table entry unchanged.
          listTemp[j] = new SoundManagerData(soundData[playListsData[i].list[j]]);
        }
        tempPlayListData = tempPlayList.AddComponent<PlayListData>();
        tempPlayListData.AddPlayList(listTemp);
        tempPlayList.name = "PlayList" + (i+1).ToString();
        tempPlayList.transform.SetParent(parentList["PlayList"].transform);
        // Key is i + 1, so the first playlist is 1, which matches SoundList.Title.
        playsListRef.Add(i+1, tempPlayList);
      }
    }

    if(world2DSoundListData!=null && world2DSoundListData.Count>0)
    {
      GameObject world2DParentPool = new GameObject();
      world2DParentPool.name = "World2DPool";

      world2DParentPool.transform.SetParent(this.transform);
      world2DParentPool.transform.localPosition = Vector3.zero;
      parentList.Add("World2DPool", world2DParentPool); 
      DynamicWorldSound tempDynamicWorldSound = null;
      List<GameObject> worldSounds = new List<GameObject>();
      GameObject tempObjectSound = null;
      GameObject tempParentObject = null;

      // For each entry a parent object named after worldName holds nbInstance sound objects; an
      // nbInstance of 0 registers an empty pool, for which Play2DSoundAtPoint plays nothing.
      for(int i=0; i<world2DSoundListData.Count; i++)
      {
        tempParentObject = new GameObject();
        tempParentObject.name = world2DSoundListData[i].worldName;
        tempParentObject.transform.SetParent(parentList["World2DPool"].transform);
        
        //Instiate gameobject and DynamicWorldSound script.
        for(int j=0; j<world2DSoundListData[i].nbInstance; j++)
        {
          tempObjectSound = new GameObject();
          tempObjectSound.name = world2DSoundListData[i].soundName;
          // The entry's soundData becomes the table's object for soundName, the same object shared
          // by every instance.
          world2DSoundListData[i].soundData = soundData[world2DSoundListData[i].soundName];
          tempDynamicWorldSound = tempObjectSound.AddComponent<DynamicWorldSound>();
          tempDynamicWorldSound.AddDynamicSound(world2DSoundListData[i], world2DSoundListData[i].worldName, tempParentObject.transform);
          
          tempObjectSound.transform.SetParent(tempParentObject.transform);
          worldSounds.Add(tempObjectSound);
        }
        // A fresh list is started for the next entry so pools do not share one list; a repeated
        // worldName throws here.
        world2DSoundData.Add(world2DSoundListData[i].worldName, worldSounds);
        worldSounds = new List<GameObject>();
      }
    }
  }
  #endregion
}
