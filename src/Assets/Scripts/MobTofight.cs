/*
 * Builds, for the current wave, a list of which enemy kinds will appear. UpdateAllTabs reads the
 * wave number from WaveManager and scans every object tagged "Spawner". UpdateTabMob sets one flag
 * per enemy kind when a spawner's name matches that kind and its spawn count for the wave is
 * positive. UpdateTabEnum then packs the set flags, in slot order, into tabEnum and pads the rest
 * with none. The two steps must run in that order, because UpdateTabEnum only reads the flags
 * UpdateTabMob left behind.
 */
using UnityEngine;

public class MobTofight : MonoBehaviour
{
    /// <summary>
    /// volant, basic, basicUp and boss (0, 1, 2, 5) are cast to ints and used as tabMob slots,
    /// while slots 3 and 4 are written with literal numbers; none (6) has no slot and only pads
    /// tabEnum.
    /// </summary>
    public enum typeofmob        //Enumeration des ennemies
    {
        volant, basic, basicUp, tank, rapide, boss, none
    }
    /// <summary>
    /// Used directly as an index into each Spawner's NumberOfIAToSpawn, so it must lie inside that
    /// array's bounds.
    /// </summary>
    private int currentWave;    //Vague actuelle
    /// <summary>
    /// One flag per slot 0 to 5; slot 3 is filled from rapide spawners and slot 4 from tank
    /// spawners, whatever the enum order says.
    /// </summary>
    private bool[] tabMob = new bool[6];   //Tableau de boolean avec tout les ennemies en tant que paramètre

    /// <summary>
    /// Packed list of the kinds present this wave; at most six flags can be set, so it never
    /// overflows.
    /// </summary>
    public typeofmob[] tabEnum = new typeofmob[6];      //Tableau avec les ennemies qu'il y a pendant un vague

    // Start is called before the first frame update
    void Start()
    {
        // Fills the tables once at scene start; UpdateAllTabs is public so the tables can be
        // rebuilt for a later wave.
        UpdateAllTabs();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateAllTabs()          //Update tout les tableaux
    {
        // Read before the scan because UpdateTabMob indexes every spawner's counts with it.
        currentWave = WaveManager.Instance.CurrentWave;

        UpdateTabMob();

        UpdateTabEnum();
    }

    void UpdateTabMob()                                   //Update le tableau de mobs avec les ennemies qui participe dans la vague
    {
        GameObject[] ennemieSpawner = GameObject.FindGameObjectsWithTag("Spawner");
        // A fresh array clears the previous wave's flags, so a kind absent this wave does not stay
        // marked.
        tabMob = new bool[6];
        
        foreach (GameObject goSpawner in ennemieSpawner)
        {
            // Tagged objects without a Spawner component are skipped rather than throwing.
            if(goSpawner.GetComponent<Spawner>() != null)
            {
                Spawner temp = goSpawner.GetComponent<Spawner>();
                // Spawners with nothing to spawn this wave cannot change any flag.
                if (temp.NumberOfIAToSpawn[currentWave] == 0) continue;
                

                // Matching uses Contains on the object name, so each spawner's name decides its
                // kind; spawners on both sides of the map write the same flag, which ends up true
                // if either side spawns that kind.
                if (goSpawner.name.Contains("Volant"))
                {
                    if (temp.NumberOfIAToSpawn[currentWave] > 0)
                    {
                        tabMob[(int)typeofmob.volant] = true;
                    }
                    else
                    {
                        tabMob[(int)typeofmob.volant] = false;
                    }
                }

                if (goSpawner.name.Contains("Base1"))
                {
                    if (temp.NumberOfIAToSpawn[currentWave] > 0)
                    {
                        tabMob[(int)typeofmob.basic] = true;
                    }
                    else
                    {
                        tabMob[(int)typeofmob.basic] = false;
                    }
                }

                if (goSpawner.name.Contains("BaseUp1"))
                {
                    if (temp.NumberOfIAToSpawn[currentWave] > 0)
                    {
                        tabMob[(int)typeofmob.basicUp] = true;
                    }
                    else
                    {
                        tabMob[(int)typeofmob.basicUp] = false;
                    }
                }

                // Rapide spawners write slot 3, which UpdateTabEnum turns back into rapide.
                if (goSpawner.name.Contains("Rapide1"))
                {
                    if (temp.NumberOfIAToSpawn[currentWave] > 0)
                    {
                        tabMob[3] = true;
                    }
                    else
                    {
                        tabMob[3] = false;
                    }
                }

                // Tank spawners write slot 4, which UpdateTabEnum turns back into tank.
                if (goSpawner.name.Contains("Tank1"))
                {
                    if (temp.NumberOfIAToSpawn[currentWave] > 0)
                    {
                        tabMob[4] = true;
                    }
                    else
                    {
                        tabMob[4] = false;
                    }
                }

                if (goSpawner.name.Contains("Boss1"))
                {
                    if (temp.NumberOfIAToSpawn[currentWave] > 0)
                    {
                        tabMob[(int)typeofmob.boss] = true;
                    }
                    else
                    {
                        tabMob[(int)typeofmob.boss] = false;
                    }
                }
                //Sets up ennemis de l'autre côté de la map
                if (goSpawner.name.Contains("Base2"))
                {
                    if (temp.NumberOfIAToSpawn[currentWave] > 0)
                    {
                        tabMob[(int)typeofmob.basic] = true;
                    }
                    else
                    {
                        tabMob[(int)typeofmob.basic] = false;
                    }
                }

                if (goSpawner.name.Contains("BaseUp2"))
                {
                    if (temp.NumberOfIAToSpawn[currentWave] > 0)
                    {
                        tabMob[(int)typeofmob.basicUp] = true;
                    }
                    else
                    {
                        tabMob[(int)typeofmob.basicUp] = false;
                    }
                }

                if (goSpawner.name.Contains("Rapide2"))
                {
                    if (temp.NumberOfIAToSpawn[currentWave] > 0)
                    {
                        tabMob[3] = true;
                    }
                    else
                    {
                        tabMob[3] = false;
                    }
                }

                if (goSpawner.name.Contains("Tank2"))
                {
                    if (temp.NumberOfIAToSpawn[currentWave] > 0)
                    {
                        tabMob[4] = true;
                    }
                    else
                    {
                        tabMob[4] = false;
                    }
                }

                if (goSpawner.name.Contains("Boss2"))
                {
                    if (temp.NumberOfIAToSpawn[currentWave] > 0)
                    {
                        tabMob[(int)typeofmob.boss] = true;
                    }
                    else
                    {
                        tabMob[(int)typeofmob.boss] = false;
                    }
                }
            }
        }
    }

    void UpdateTabEnum()            //Prend mobs d'avant et mets en enumerations
    {
        // Next free position in tabEnum; it only moves forward when a flag is set.
        int tempIndex = 0;
        for (int i = 0; i<tabMob.Length; i++)
        {
            if (tabMob[i] == true)
            {
                // Converts a slot number back to its enum value; slots 3 and 4 use the same
                // literals as UpdateTabMob so rapide and tank stay paired.
                switch (i)
                {
                    case (int)typeofmob.volant:
                        tabEnum[tempIndex] = typeofmob.volant;
                        break;
                    case (int)typeofmob.basic:
                        tabEnum[tempIndex] = typeofmob.basic;
                        break;
                    case (int)typeofmob.basicUp:
                        tabEnum[tempIndex] = typeofmob.basicUp;
                        break;
                    case 3:
                        tabEnum[tempIndex] = typeofmob.rapide;
                        break;
                    case 4:
                        tabEnum[tempIndex] = typeofmob.tank;
                        break;
                    case (int)typeofmob.boss:
                        tabEnum[tempIndex] = typeofmob.boss;
                        break;

                }
                tempIndex++;
            }

        }
        // Pads the tail, e.g. flags set at slots 1, 3 and 5 give tabEnum = basic, rapide, boss,
        // none, none, none.
        for(int j = tempIndex; j<tabEnum.Length; j++)
        {
            tabEnum[j] = typeofmob.none;
        }
    }
}
