/*
 * Builds a spawner's enemy waves from a JSON text asset in Resources, pre-creates every enemy for
 * every wave as an inactive clone, and reveals them one at a time while a wave runs. Start does
 * all the setup in a fixed order: it loads the JSON, reads the wave count and interval, reads the
 * per-wave counts, applies the count doublings and fills the pool. FixedUpdate then either
 * activates pooled enemies on a timer or, between waves, places path-indicator objects along the
 * nearest tagged path starts. The counters, pool index and the isAlreadyLaunchingLine flag carry
 * state between fixed steps.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;
using System.IO;
using UnityEngine.SceneManagement;

public class Spawner : MonoBehaviour
{
    #region Variable instance
    /// <summary>
    /// Static, so it is shared by every spawner: the first one to start creates it, and all later
    /// ones parent their clones under the same object.
    /// </summary>
    public static GameObject IAParent;
    /// <summary>
    /// Set from the wave 0 count and lowered by each Spawn call; spawning stops once it reaches
    /// zero.
    /// </summary>
    private int numberOfIARemaning;
    [SerializeField]
    private float timeBetweenSpawn = 2.0f;
    [SerializeField]
    private int[] numberOfIAToSpawn;
    [SerializeField]
    private int nbWave = 10;
    [SerializeField]
    private string nameOfSpawner;
    [SerializeField]
    private GameObject EnnemyPrefabs;
    [SerializeField]
    private List<KeyValueStore> entries = new List<KeyValueStore>();
    [SerializeField]
    private float timeToStartSpawn;
    private float timerToStartSpawn;
    /// <summary>
    /// Adds up fixedDeltaTime and is reset to zero after each spawn, so any time past the interval
    /// is dropped.
    /// </summary>
    private float Timer;
    /// <summary>
    /// Two rows, one per nearest path, of five indicator slots each; the rows are allocated at the
    /// end of Start.
    /// </summary>
    private GameObject[][] LineDrawer = new GameObject[2][];
    /// <summary>
    /// Index of the next pool entry to activate; it is never reset, so the pool is used up in the
    /// order it was filled.
    /// </summary>
    private int iIndexIA;
    private List<GameObject> Pool = new List<GameObject>();
    /// <summary>
    /// Set once indicators are launched so they are placed only once per between-wave period; it is
    /// cleared on every fixed step during a wave.
    /// </summary>
    private bool isAlreadyLaunchingLine;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        if(IAParent == null)
        {
            IAParent = new GameObject("IA");
        }
        // With an empty name no JSON is read, and the serialized wave counts and interval are used
        // as they are.
        if (NameOfSpawner != string.Empty)
        {
            string jsonString = Resources.Load<TextAsset>(NameOfSpawner).text;
            JSONObject jsonObj = JSONObject.Parse(jsonString);
            // If the JSON lacks a string "locale" or an object "keys", Import adds nothing and
            // both loops below find no matches.
            Import(jsonObj);
            int i = 0;
            // First pass: it reads nb_vague and timer wherever they sit in the list; nb_vague
            // replaces the count array with a zero-filled one of that length.
            for(int j = 0;j < entries.Count;j++)
            {
                if(entries[j].key =="nb_vague")
                {
                    nbWave = (int)entries[j].value;
                    numberOfIAToSpawn = new int[nbWave];
                }
                if (entries[j].key == "timer")
                {
                    TimeBetweenSpawn = entries[j].value;
                }
            }
            // Second pass: i only moves on after "Vague i" is found, so the counts are read only
            // in ascending order. For the order Vague 1, Vague 0, only wave 0 is set and wave 1
            // stays 0.
            for(int j = 0; j < entries.Count; j++)
            {
                if(entries[j].key == "Vague " + i && i < NbWave)
                {
                    numberOfIAToSpawn[i] = (int)entries[j].value;
                    // In multiplayer, non-boss spawners double each wave count, for example 5
                    // becomes 10.
                    if(!GameManager.Instance.IsSolo && !name.Contains("Boss"))
                    {
                        numberOfIAToSpawn[i] *= 2;
                    }
                    i++;
                }
            }

            numberOfIARemaning = numberOfIAToSpawn[0];

        }
        // This assignment comes after the multiplayer doubling, so this wave 0 value is not
        // doubled by it, but the Power doubling below can still turn it into 12.
        if(SceneManager.GetActiveScene().buildIndex == 3 && !GameManager.Instance.IsSolo)
        {
            if(this.name == "SpawnerPrefabsBase2")
            {
                NumberOfIAToSpawn[0] = 6;
            }
        }
        // Power mode doubles every wave of non-boss spawners except in the scene with build index
        // 2, on top of any earlier doubling: 5 becomes 10 and then 20.
        if(WaveManager.Instance.Power && !name.Contains("Boss"))
        {
            if(SceneManager.GetActiveScene().buildIndex != 2)
            {
                for (int i = 0; i < numberOfIAToSpawn.Length; i++)
                {
                    numberOfIAToSpawn[i] = numberOfIAToSpawn[i] * 2;
                }
            }
        }

        // All clones are made up front in wave order, so pool positions follow waves. Random.Range
        // with ints excludes its maximum, so each offset is -2 to 1.
        for (int j = 0; j < numberOfIAToSpawn.Length; j++)
        {
            for (int i = 0; i < numberOfIAToSpawn[j]; i++)
            {
                var clone = Instantiate(EnnemyPrefabs, this.transform.position + new Vector3(Random.Range(-2, 2), 0, Random.Range(-2, 2)), transform.rotation, IAParent.transform);
                // On _PTS a boss clone is moved to one of two named points; Random.Range(0, 2)
                // returns 0 or 1.
                if (name.Contains("Boss"))
                {
                    if (SceneManager.GetActiveScene().name == "_PTS")
                    {
                        int rand = Random.Range(0, 2);
                        if (rand == 0)
                        {
                            clone.transform.position = GameObject.Find("SpawnBoss1").transform.position;
                        }
                        else
                        {
                            clone.transform.position = GameObject.Find("SpawnBoss2").transform.position;
                        }

                    }
                }
                if (name.Contains("Boss"))
                {
                    // On _LVL3 there are three points; Random.Range(0, 3) returns 0, 1 or 2.
                    if (SceneManager.GetActiveScene().name == "_LVL3")
                    {
                        int rand = Random.Range(0, 3);
                        if (rand == 0)
                        {
                            clone.transform.position = GameObject.Find("SpawnBoss1").transform.position;
                        }
                        else if (rand == 1)
                        {
                            clone.transform.position = GameObject.Find("SpawnBoss2").transform.position;
                        }
                        else
                        {
                            clone.transform.position = GameObject.Find("SpawnBoss3").transform.position;
                        }

                    }
                }
                Pool.Add(clone);
                // Clones start inactive so that Spawn can reveal them later.
                clone.SetActive(false);
            }
        }

        LineDrawer[0] = new GameObject[5];
        LineDrawer[1] = new GameObject[5];
    }

    void Spawn()
    {
        // The bounds check stops activation at the end of the pool even if the remaining count is
        // still above zero.
        if (iIndexIA < Pool.Count)
        {
            Pool[iIndexIA].SetActive(true);
            numberOfIARemaning--;
            iIndexIA++;
        }
    }

    private void FixedUpdate()
    {
        if (WaveManager.Instance.WaveInProgress)
        {
            // During a wave, every indicator child is hidden and its Points list is cleared, so
            // the next launch starts from an empty list.
            timerToStartSpawn += Time.deltaTime;
            isAlreadyLaunchingLine = false;
            for ( var j = 0; j < 2 ; j++)
            {
                for (var i = 0; i < 5; i++)
                {
                    if (transform.Find("Line Drawer " + j + " " + i) != null)
                    {
                        transform.Find("Line Drawer " + j + " " + i).gameObject.SetActive(false);
                        transform.Find("Line Drawer " + j + " " + i).gameObject.GetComponent<IAPAthIndicator>().Points.Clear();
                    }
                }
            }
            Timer += Time.fixedDeltaTime;
            // The comparison is strict. With an interval of 2 and a fixed step of 0.02, a spawn
            // happens on the first step where Timer goes above 2.
            if (Timer > (TimeBetweenSpawn) && numberOfIARemaning > 0)
            {
                Spawn();
                Timer = 0.0f;
            }
        }
        else if (SceneManager.GetActiveScene().name != "_LVL3" && !WaveManager.Instance.WaveInProgress && !isAlreadyLaunchingLine
            && (name == "SpawnerPrefabsBase1" || name == "SpawnerPrefabsBase2" || name == "SpawnerPrefabsBase3" || name == "SpawnerPrefabsVolant" || name == "SpawnerPrefabsTuto"))
        {
            // Between waves, outside _LVL3, only the listed ground, flying and tutorial spawners
            // draw indicators.
            timerToStartSpawn = 0f;
            // The tutorial spawner draws nothing until betweenWaveActive is set, and the flag
            // stays false, so it keeps checking each step.
            if (name == "SpawnerPrefabsTuto" && !WaveManager.Instance.betweenWaveActive)
            {

            }
            else
            {
                GameObject[] gos;
                // Every object tagged IAPathStart is gathered and sorted by distance to this
                // spawner, nearest first.
                gos = GameObject.FindGameObjectsWithTag("IAPathStart");
                List<GameObject> closestPath = new List<GameObject>();
                for (var j = 0; j < gos.Length; j++)
                {
                    closestPath.Add(gos[j]);
                }
                closestPath.Sort((GameObject c1, GameObject c2) => Vector3.Distance(gameObject.transform.position, c1.transform.position).CompareTo(Vector3.Distance(gameObject.transform.position, c2.transform.position)));
                GameObject line = Resources.Load("SniperGhostRiderWarriorD'EliteNovaV4") as GameObject;
                for (var k = 0; k < closestPath.Count; k++)
                {
                    // Only the two nearest paths are used, because k also picks the LineDrawer row
                    // and there are two rows.
                    if (k >= 2)
                    {
                        break;
                    }
                    // Indicators are drawn only if the current wave index is in range and this
                    // spawner has enemies in that wave.
                    if (WaveManager.Instance.CurrentWave < WaveManager.Instance.WaveMax && numberOfIAToSpawn[WaveManager.Instance.CurrentWave] > 0)
                    {
                        // There are five indicators per path. timerStartMove is l * 3, giving 0,
                        // 3, 6, 9 and 12, and it is set only when an indicator is created.
                        for (var l = 0; l < 5; l++)
                        {

                            // A child found by this exact name is reused; otherwise a new one is
                            // made from the loaded prefab and given that name.
                            if (transform.Find("Line Drawer " + k + " " + l) == null)
                            {
                                LineDrawer[k][l] = Instantiate(line, transform);
                                LineDrawer[k][l].name = "Line Drawer " + k + " " + l;
                                LineDrawer[k][l].GetComponent<IAPAthIndicator>().timerStartMove = l * 3;
                            }
                            else
                            {
                                LineDrawer[k][l].SetActive(true);
                            }

                            LineDrawer[k][l].transform.position = closestPath[k].transform.position;
                            LineDrawer[k][l].GetComponent<IAPAthIndicator>().SpawnerPos = transform.position;
                            // The path's points are copied into the indicator, which was cleared
                            // during the last wave.
                            foreach (Vector3 point in closestPath[k].GetComponent<Paths>().PointsPos)
                            {
                                LineDrawer[k][l].GetComponent<IAPAthIndicator>().Points.Add(point);
                            }
                            LineDrawer[k][l].GetComponent<IAPAthIndicator>().startFinish = false;
                            // The coroutine runs on this spawner and is passed the indicator's
                            // stored delay.
                            StartCoroutine(LineDrawer[k][l].GetComponent<IAPAthIndicator>().WaitStart(LineDrawer[k][l].GetComponent<IAPAthIndicator>().timerStartMove));
                        }
                    }
                }
                closestPath.Clear();
                isAlreadyLaunchingLine = true;
            }
        }
        else if (SceneManager.GetActiveScene().name == "_LVL3" && !WaveManager.Instance.WaveInProgress && !isAlreadyLaunchingLine
            && (name == "SpawnerPrefabsBase1" || name == "SpawnerPrefabsBase2" || name == "SpawnerPrefabsBase3"))
        {
            // On _LVL3, ground spawners use only the single nearest path (k = 0), so only row 0 is
            // filled.
            timerToStartSpawn = 0f;
            GameObject[] gos;
            gos = GameObject.FindGameObjectsWithTag("IAPathStart");
            List<GameObject> closestPath = new List<GameObject>();
            for (var j = 0; j < gos.Length; j++)
            {
                closestPath.Add(gos[j]);
            }
            closestPath.Sort((GameObject c1, GameObject c2) => Vector3.Distance(gameObject.transform.position, c1.transform.position).CompareTo(Vector3.Distance(gameObject.transform.position, c2.transform.position)));
            var k = 0;
            GameObject line = Resources.Load("SniperGhostRiderWarriorD'EliteNovaV4") as GameObject;

            if (WaveManager.Instance.CurrentWave < WaveManager.Instance.WaveMax && numberOfIAToSpawn[WaveManager.Instance.CurrentWave] > 0)
            {
                for (var l = 0; l < 5; l++)
                {

                    if (transform.Find("Line Drawer " + k + " " + l) == null)
                    {
                        LineDrawer[k][l] = Instantiate(line, transform);
                        LineDrawer[k][l].name = "Line Drawer " + k + " " + l;
                        LineDrawer[k][l].GetComponent<IAPAthIndicator>().timerStartMove = l * 3;
                    }
                    else
                    {
                        LineDrawer[k][l].SetActive(true);
                    }

                    LineDrawer[k][l].transform.position = closestPath[k].transform.position;
                    LineDrawer[k][l].GetComponent<IAPAthIndicator>().SpawnerPos = transform.position;
                    foreach (Vector3 point in closestPath[k].GetComponent<Paths>().PointsPos)
                    {
                        LineDrawer[k][l].GetComponent<IAPAthIndicator>().Points.Add(point);
                    }
                    LineDrawer[k][l].GetComponent<IAPAthIndicator>().startFinish = false;
                    StartCoroutine(LineDrawer[k][l].GetComponent<IAPAthIndicator>().WaitStart(LineDrawer[k][l].GetComponent<IAPAthIndicator>().timerStartMove));
                }
            }
            closestPath.Clear();
            isAlreadyLaunchingLine = true;
        }
        else if ((SceneManager.GetActiveScene().name == "_LVL3" || SceneManager.GetActiveScene().name == "_LVL2") && !WaveManager.Instance.WaveInProgress && !isAlreadyLaunchingLine
            && (name == "SpawnerPrefabsVolant1" || name == "SpawnerPrefabsVolant2" || name == "SpawnerPrefabsVolant3"))
        {
            // Flying spawners on _LVL2 or _LVL3 do not look up paths. Each indicator gets two
            // points, this spawner and the object named NexusFly, and uses row 0.
            GameObject line = Resources.Load("SniperGhostRiderWarriorD'EliteNovaV4") as GameObject;
            var k = 0;
            if (WaveManager.Instance.CurrentWave < WaveManager.Instance.WaveMax && numberOfIAToSpawn[WaveManager.Instance.CurrentWave] > 0)
            {
                for (var l = 0; l < 5; l++)
                {

                    if (transform.Find("Line Drawer " + k + " " + l) == null)
                    {
                        LineDrawer[k][l] = Instantiate(line, transform);
                        LineDrawer[k][l].name = "Line Drawer " + k + " " + l;
                        LineDrawer[k][l].GetComponent<IAPAthIndicator>().timerStartMove = l * 3;
                    }
                    else
                    {
                        LineDrawer[k][l].SetActive(true);
                    }

                    LineDrawer[k][l].transform.position = transform.position;
                    LineDrawer[k][l].GetComponent<IAPAthIndicator>().SpawnerPos = transform.position;
                    LineDrawer[k][l].GetComponent<IAPAthIndicator>().Points.Add(transform.position);
                    LineDrawer[k][l].GetComponent<IAPAthIndicator>().Points.Add(GameObject.Find("NexusFly").transform.position);
                    LineDrawer[k][l].GetComponent<IAPAthIndicator>().startFinish = false;
                    StartCoroutine(LineDrawer[k][l].GetComponent<IAPAthIndicator>().WaitStart(LineDrawer[k][l].GetComponent<IAPAthIndicator>().timerStartMove));
                }
            }
            isAlreadyLaunchingLine = true;
        }
        else
        {
            // In every other case only the start timer is reset.
            timerToStartSpawn = 0f;
        }
    }

    /// <summary>
    /// Import returns false, adding nothing, unless "locale" is a string and "keys" is an object.
    /// </summary>
    bool Import(JSONObject source)
    {
        if (!source.ContainsKey("locale") || source["locale"].Type != JSONValueType.String || !source.ContainsKey("keys") || source["keys"].Type != JSONValueType.Object)
        {
            return false;
        }
        foreach (var item in source["keys"].Obj)
        {
            // Values that are not numbers are skipped; numbers are read as double and stored as
            // float.
            if (item.Value.Type == JSONValueType.Number)
            {
                entries.Add(new KeyValueStore
                {
                    key = item.Key,
                    value = (float)item.Value.Number
                });
            }
        }
        return true;
    }
    /// <summary>
    /// Start sets this from the JSON "timer" entry, and FixedUpdate compares Timer against it.
    /// </summary>
    public float TimeBetweenSpawn
    {
        get
        {
            return timeBetweenSpawn;
        }
        set
        {
            timeBetweenSpawn = value;
        }
    }
    public int[] NumberOfIAToSpawn
    {
        get
        {
            return numberOfIAToSpawn;
        }
        set
        {
            numberOfIAToSpawn = value;
        }
    }
    public int NbWave
    {
        get
        {
            return nbWave;
        }
        set
        {
            nbWave = value;
        }
    }
    public string NameOfSpawner
    {
        get
        {
            return nameOfSpawner;
        }
        set
        {
            nameOfSpawner = value;
        }
    }
    public int NumberOfIARemaning
    {
        get
        {
            return numberOfIARemaning;
        }
        set
        {
            numberOfIARemaning = value;
        }
    }

    /// <summary>
    /// Serializable, so entries can be viewed and edited in the inspector.
    /// </summary>
    [System.Serializable]
    private struct KeyValueStore
    {
        public string key;
        public float value;
    }
}
