/*
 * Runs a weapon with two attacks. Fire1 is a continuous hitscan: it takes the shoot point from
 * AttackStats, applies a life impact to any EntityBasicStats found at the hit, and builds heat
 * until it locks itself out. Fire2 arms a salvo of pooled rockets that Update then releases one
 * every rocketRate seconds, alternating between two launchers and drawing offset slots from a
 * shuffled list. Start must run first, because it reads the player, picks that player's camera and
 * fills the rocket pool. Cooling runs every frame after RocketShoot and lowers the heat that Fire1
 * raises.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArtilleurAttackController : MonoBehaviour, IFireSystem
{
    [SerializeField]
    private float rocketForce = 50f;
    [SerializeField]
    private float rocketRate = 0.5f;
    [SerializeField]
    private float offsetRocket = 0.1f;
    [SerializeField]
    private int nbrRockets = 8;

    [Header("OverHeat")]
    [SerializeField]
    private float increaseHeatValue = 1f;
    [SerializeField]
    private float decreaseHeatValue = 3f;
    [SerializeField]
    private float decreaseOverHeatingFactor = 2f;
    [SerializeField]
    private float heatMaxValue = 5f;
    
    [SerializeField]
    private GameObject rocketPrefab;
    [SerializeField]
    private Transform[] fireParticle;
    [SerializeField]
    private ParticleSystem[] muzzleFlash;
    [SerializeField]
    private Transform[] fireRockect;

    private float delaySoundFire = 0.2f;
    private AttackStats attackStats;
    private RaycastHit  targetShootHit;
    private ParticleSystemRenderer[] PSR;

    /// <summary>
    /// Indexed [side, slot]: the side is fireRockect[0] or fireRockect[1], and slots 0 to 3 are the
    /// up, right, left and down offsets from that launcher.
    /// </summary>
    private Vector3[,] rockectPos;
    /// <summary>
    /// Holds the slot indices not yet used since the last Shuffle, so each slot comes up once
    /// before the list is refilled.
    /// </summary>
    private List<int> randomRocket;
    private float rocketTimer;
    private bool isFireRocket;
    private int nbInstanceRocket;
    private int indexRocketSide;
    private int indexRocketPos;
    private Camera cam;

    private Player player;

    [SerializeField]
    private ParticleSystem[] SmokeOverHeat;
    /// <summary>
    /// Overheat blocks Fire1 until heat drains back to zero. InOverHeat is the earlier lockout,
    /// timed by timerOverHeat, during which heat does not drop at all.
    /// </summary>
    private bool overheat;
    private bool inOverHeat;
    private float heat;
    private float timerOverHeat = 2f;

    public Player Player
    {
        get
        {
            return player;
        }
        set
        {
            player = value;
        }
    }

    public float Heat
    {
        get
        {
            return heat;
        }
        set
        {
            heat = value;
        }
    }

    public float HeatMax
    {
        get
        {
            return heatMaxValue;
        }
    }

    public bool InOverHeat
    {
        get
        {
            return inOverHeat;
        }
        set
        {
            inOverHeat = value;
        }
    }

    public bool Overheat
    {
        get
        {
            return overheat;
        }
        set
        {
            overheat = value;
        }
    }

    private void Start()
    {
        player = gameObject.GetComponent<PlayerConfig>().Player;
        attackStats = gameObject.GetComponent<AttackStats>();


        // The 2x4 size matches the loops in RocketShoot, so fireRockect needs at least two
        // entries.
        rockectPos = new Vector3[2, 4];
        randomRocket = new List<int>();

        // Runs parallel to muzzleFlash, so PSR[i] is the renderer of muzzleFlash[i].
        PSR = new ParticleSystemRenderer[muzzleFlash.Length];

        Shuffle();

        for (int i = 0; i < fireParticle.Length; i++)
        {
            fireParticle[i].GetComponentInChildren<ParticleSystem>().Stop();
        }

        for (int i = 0; i < muzzleFlash.Length; i++)
        {
            muzzleFlash[i].Stop();
            PSR[i] = muzzleFlash[i].GetComponent<ParticleSystemRenderer>();
        }

        // Rockets and the beam particles aim along this camera's forward, so each player fires
        // where their own view points.
        if (player == Player.Player2)
        {
            cam = GameObject.Find("CamPlayer2").GetComponent<Camera>();
        }
        else
        {
            cam = GameObject.Find("CamPlayer1").GetComponent<Camera>();
        }


        // Keying the pool by "Rockets" plus the player keeps each player's rockets apart. Each
        // rocket carries ImpactFire with the attackStats[1] stats and the pool name.
        for (int i = 0; i < nbrRockets; i++)
        {
            GameObject rocket = Instantiate(rocketPrefab) as GameObject;
            rocket.AddComponent<ImpactFire>();
            rocket.GetComponent<ImpactFire>().SetImpactStats(attackStats[1]);
            rocket.GetComponent<ImpactFire>().SetPoolName("Rockets" + player.ToString());
            PoolManager.Instance.AddObjectInPool("Rockets" + player.ToString(), rocket);
        }

        GetComponent<AttackStats>().AutoHit(false);
    }

    private void Update()
    {
        RocketShoot();
        Cooling();
    }

    /// <summary>
    /// At the defaults, heat drains at 3 per second while not firing. After an overheat, the 2 s
    /// lockout passes first, then heat drains at 3 × 2 = 6 per second, so a full 5 clears in about
    /// 0.83 s.
    /// </summary>
    public void Cooling()
    {
        if (inOverHeat)
        {
            timerOverHeat -= 1f * Time.deltaTime;

            if (timerOverHeat <= 0f)
            {
                inOverHeat = false;
                timerOverHeat = 2f;
            }
        }

        // Overheat lets cooling run even while IsInfire1 is still true, which is why holding fire
        // cannot keep the weapon locked.
        if ((heat > 0f && !attackStats.IsInfire1) || overheat)
        {
            if (!inOverHeat)
            {
                if (overheat)
                {
                    heat -= decreaseHeatValue * decreaseOverHeatingFactor * Time.deltaTime;
                }
                else
                {
                    heat -= decreaseHeatValue * Time.deltaTime;
                }
            }
        }

        // Clamps heat at zero, which ends the overheat state and stops and clears the smoke.
        if (heat <= 0f)
        {
            overheat = false;
            heat = 0f;

            for (int i = 0; i < SmokeOverHeat.Length; i++)
            {
                SmokeOverHeat[i].Stop();
                SmokeOverHeat[i].Clear();
            }
        }
    }

    /// <summary>
    /// Heat rises by increaseHeatValue times deltaTime per call. At the defaults, calling this
    /// every frame for about 5 s reaches heatMaxValue and triggers the overheat.
    /// </summary>
    public void Fire1()
    {
        if (!overheat)
        {
            // Refreshes targetShootHit before the lookup below reads it.
            Shoot();
            for (int i = 0; i < fireParticle.Length; i++)
            {
                if (!fireParticle[i].GetComponentInChildren<ParticleSystem>().isPlaying)
                {
                    fireParticle[i].GetComponentInChildren<ParticleSystem>().Play();
                }

                fireParticle[i].transform.forward = cam.transform.forward;
            }

            for (int i = 0; i < muzzleFlash.Length; i++)
            {
                if (muzzleFlash[i].isStopped)
                {
                    muzzleFlash[i].Play();
                }

                // Flips each muzzle renderer on every call, so the flash flickers while firing
                // continues.
                if (PSR[i].enabled)
                {
                    PSR[i].enabled = false;
                }
                else
                {
                    PSR[i].enabled = true;
                }
            }

            // Searches the parents first, then the children, then the hit object itself. The first
            // EntityBasicStats found gets the impact.
            EntityBasicStats es = null;
            if (targetShootHit.transform != null)
            {
                if (targetShootHit.transform.GetComponentInParent<EntityBasicStats>())
                {
                    es = targetShootHit.transform.GetComponentInParent<EntityBasicStats>();
                }
                else if (targetShootHit.transform.GetComponentInChildren<EntityBasicStats>())
                {
                    es = targetShootHit.transform.GetComponentInChildren<EntityBasicStats>();
                }
                else if (targetShootHit.transform.GetComponent<EntityBasicStats>())
                {
                    es = targetShootHit.transform.GetComponent<EntityBasicStats>();
                }
                else
                {
                    es = null;
                }
            }

            if (es != null)
            {
                // Applies twice the first attack's impactValue, credited to this player.
                es.AddLifeImpact(attackStats[0].impactValue * 2f, player);
            }

            // Attack Sound
            if (delaySoundFire >= 0)
            {
                delaySoundFire -= Time.deltaTime;
            }
            // The first sound waits out the initial 0.2 s, then the sound repeats every 0.1 s of
            // firing.
            if (delaySoundFire <= 0)
            {
                // Solo games play the sound in 3D at the weapon. Other games use the 2D call.
                if (GameManager.Instance.IsSolo)
                {
                    SoundManagerV2.Play3DSoundAtPoint("FirstAttack", transform.position);
                }
                else
                {
                    SoundManagerV2.Play2DSoundAtPoint("FirstAttack", transform.position);
                }
                delaySoundFire = 0.1f;
            }
            heat += increaseHeatValue * Time.deltaTime;
            // Reaching the maximum sets both overheat flags, stops the beam effects through
            // Fire1_2 and starts any smoke not already playing.
            if (heat >= heatMaxValue)
            {
                if (GameManager.Instance.IsSolo)
                {
                    SoundManagerV2.Play3DSoundAtPoint("surchauffe", transform.position);
                }
                else
                {
                    SoundManagerV2.Play2DSoundAtPoint("surchauffe", transform.position);
                }
                SoundManagerV2.PlaySound("Warning");

                overheat = true;
                inOverHeat = true;
                Fire1_2();
                for (int i = 0; i < SmokeOverHeat.Length; i++)
                {
                    if (SmokeOverHeat[i].isStopped)
                    {
                        SmokeOverHeat[i].Play();
                    }
                }

            }
        }   
    }

    /// <summary>
    /// Stops and clears the beam and muzzle particles. Fire1 uses this when the weapon overheats.
    /// </summary>
    public void Fire1_2()
    {
        for (int i = 0; i < fireParticle.Length; i++)
        {
            fireParticle[i].GetComponentInChildren<ParticleSystem>().Stop();
        }

        for (int i = 0; i < muzzleFlash.Length; i++)
        {
            muzzleFlash[i].Stop();
            muzzleFlash[i].Clear();
        }
    }

    /// <summary>
    /// Arms a new salvo from a random side and slot. Calling this during a salvo resets the count,
    /// so a full nbrRockets are fired again.
    /// </summary>
    public void Fire2()
    {
        isFireRocket = true;
        rocketTimer = 0f;
        nbInstanceRocket = 0;
        indexRocketPos = Random.Range(0, 4);
        indexRocketSide = Random.Range(0, 2);
        Shuffle();
    }

    public void Fire2_2()
    {
    }

    public void ShiftActionDown()
    {

    }

    public void ShiftActionUp()
    {

    }

    /// <summary>
    /// Refills the list with the four slot indices 0 to 3 and hands it to MyTools.Tool.Shuffle.
    /// </summary>
    private void Shuffle()
    {
        randomRocket.Clear();
        for (int i = 0; i < 4; i++)
        {
            randomRocket.Add(i);
        }

        MyTools.Tool.Shuffle(randomRocket);
    }

    private void Shoot()
    {
        targetShootHit = GetComponent<AttackStats>().GetShootPoint();
        GetComponent<AttackStats>().SetTargetShoot(targetShootHit);
    }

    /// <summary>
    /// Runs from Update and releases at most one rocket per frame while a salvo is armed.
    /// </summary>
    private void RocketShoot()
    {
        if (isFireRocket)
        {
            for (int i = 0; i < 2; i++)
            {
                // Slot positions are recomputed every frame so they follow the launchers as they
                // move.
                rockectPos[i, 0] = fireRockect[i].transform.position + fireRockect[i].transform.up * offsetRocket;
                rockectPos[i, 1] = fireRockect[i].transform.position + fireRockect[i].transform.right * offsetRocket;
                rockectPos[i, 2] = fireRockect[i].transform.position - fireRockect[i].transform.right * offsetRocket;
                rockectPos[i, 3] = fireRockect[i].transform.position - fireRockect[i].transform.up * offsetRocket;
            }

            rocketTimer += Time.deltaTime;
            // The timer starts at zero in Fire2, so the first rocket leaves after one full
            // rocketRate interval.
            if (rocketTimer >= rocketRate)
            {
                GameObject smokeGo = PoolManager.Instance.GetObjectFromPool("SmokeRocketParticles");
                GameObject rocket = PoolManager.Instance.GetObjectFromPool("Rockets" + player.ToString());

                smokeGo.transform.position = fireRockect[indexRocketSide].transform.position;
                smokeGo.transform.forward = -transform.forward;
                // Uses the side and slot chosen on the previous launch, then picks the ones for
                // the next launch.
                rocket.transform.position = rockectPos[indexRocketSide, indexRocketPos];
                rocket.transform.forward = cam.transform.forward;
                rocket.GetComponent<Rigidbody>().velocity = cam.transform.forward * rocketForce;
                rocket.GetComponent<ImpactFire>().PlayerFocus = player;
                if (randomRocket.Count == 0)
                {
                    Shuffle();
                }
                // Draws one of the remaining slots at random. RemoveAt below takes it out, so it
                // is not drawn again before the next refill.
                int tmp = Random.Range(0, randomRocket.Count);

                indexRocketPos = randomRocket[tmp];
                // The side goes from 0 to 1, or from 1 to 2. The check indexRocketSide / 2 == 0
                // holds only when the new value is 1, so the launch sound plays for every rocket
                // fired from side 0, which is every other rocket.
                indexRocketSide++;

                // musique de lancement de missile
                if (GameManager.Instance.IsSolo && indexRocketSide / 2 == 0)
                {

                    SoundManagerV2.Play3DSoundAtPoint("Missile", transform.position);
                }
                else if (!GameManager.Instance.IsSolo && indexRocketSide / 2 == 0)
                {

                    SoundManagerV2.Play2DSoundAtPoint("Missile", transform.position);
                }

                randomRocket.RemoveAt(tmp);

                // Wraps side 2 back to 0 so the launchers alternate.
                if (indexRocketSide > 1)
                {
                    indexRocketSide = 0;
                }

                nbInstanceRocket++;
                rocketTimer = 0f;
            }


            // At the defaults, 8 rockets at 0.5 s each make a salvo of about 4 s.
            if (nbInstanceRocket >= nbrRockets)
            {
                isFireRocket = false;
            }
        }
    }
}
