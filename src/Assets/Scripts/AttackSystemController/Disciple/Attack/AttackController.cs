/*
 * Runs two attacks and a sprint for one player's character through the IFireSystem calls. Fire1
 * spawns a projectile that flies straight along the player's camera. Fire2 is meant to be called
 * every frame while held: the first call spawns a charge object, and later calls keep it in front
 * of the character, grow it and add bonus damage. Fire2_2 launches the charged object with that
 * bonus. The charge effects use the first three child particle systems found in Start, which must
 * run before any attack call. The shift pair adds a speed bonus to PlayerConfig and restores it.
 */
using UnityEngine;

[RequireComponent(typeof(AttackStats))]
public class AttackController : MonoBehaviour, IFireSystem
{
    [HeaderAttribute("Debug config")]
    [SerializeField]
    private bool isDebug = false;

    [SerializeField]
    [HeaderAttribute("Fire1 config")]
    private float speedFire1 = 35f;

    [SerializeField]   
    [HeaderAttribute("Fire2 config")]
    private float tickRateDamageTimer = 0.1f;
    [SerializeField]
    private float tickRateDamage = 0.8f;
    [SerializeField]
    private float scaleProgression = 1f;
    [SerializeField]
    private float canalisationTimer = 0.8f;
    [SerializeField]
    private float maxScale = 0.9f;
    [SerializeField]
    private float speedFire2 = 10f;

    [SerializeField]
    [HeaderAttribute("Fire2 particule config")]
    private float speedScaleParticle = 0.25f;
    [SerializeField]
    private float speedVelocityScale = 0.75f;
    [SerializeField]
    private float speedSizeParticle = 0.1f;
    [SerializeField]
    private float refSizeParticle = 0.7f;

    [SerializeField]
    [HeaderAttribute("Shift")]
    private float speedShiftBonus = 250f;

    [SerializeField]
    private GameObject prefabFire1;
    [SerializeField]
    private GameObject prefabFire2;

    /// <summary>
    /// Scale of the charge object, carried from frame to frame and capped at maxScale on every
    /// axis.
    /// </summary>
    private Vector3 fire2Scale = Vector3.zero;
    private AttackStats attackStats;
    private GameObject parent;
    private Player player;
    private Camera cam;
    private Animator anim;

    private GameObject fire2Object;
    /// <summary>
    /// True from the first Fire2 call until release; it picks between spawning and charging in
    /// Fire2 and gates Fire2_2.
    /// </summary>
    private bool isIntantiate;
    /// <summary>
    /// Bonus built up while charging, subtracted after rounding from the released impact value.
    /// </summary>
    private float fire2Damage;
    private float fire2DamageChargeTimer;
    private float fire2Timer;

    private Transform[] targetParticle;
    private ParticleSystem[] PS;
    private ParticleSystemRenderer[] PSR;
    private float speedScale;
    private float sizeParticle;
    /// <summary>
    /// Shape radius of the second particle system at Start, put back on release so each charge
    /// starts its growth from the same size.
    /// </summary>
    private float originalScale;

    private PlayerConfig config;
    /// <summary>
    /// Base speed taken at Start; the sprint bonus is always added to this value and not to the
    /// current speed, so repeated presses do not stack.
    /// </summary>
    private float speed;

    void Start()
    {
        attackStats = GetComponent<AttackStats>();
        // Index order here fixes each effect's role: 0 streaks while charging, 1 grows in radius
        // while charging, 2 plays on release.
        PS = GetComponentsInChildren<ParticleSystem>();
        targetParticle = new Transform[PS.Length];
        PSR = new ParticleSystemRenderer[PS.Length];
        for (int i = 0; i < targetParticle.Length; i++)
        {
            targetParticle[i] = PS[i].GetComponent<Transform>();
            PSR[i] = PS[i].GetComponent<ParticleSystemRenderer>();
            PS[i].Stop();
        }
        // Needs at least two child particle systems, and the attack code needs three.
        originalScale = PS[1].shape.radius;
        player = GetComponent<PlayerConfig>().Player;
        // Finds or creates one container object per player, so projectiles from every controller
        // of that player end up under the same parent.
        if (GameObject.Find("Tir" + player.ToString()) == null)
        {
            parent = new GameObject("Tir" + player.ToString());
        }
        else
        {
            parent = GameObject.Find("Tir" + player.ToString());
        }

        if(GetComponentInChildren<Animator>())
        {
            anim = GetComponentInChildren<Animator>();
        }
        else
        {
            Debug.LogError("Manque un composant animator au model du personnage !");
        }
        
        if(GetComponent<PlayerConfig>() != null)
        {
            config = GetComponent<PlayerConfig>();
            speed = config.Speed;
        }
        else
        {
            Debug.LogError("Manque un script PlayerConfig au personnage !");
        }        
    }

    public void Fire1()
    {        
        if (attackStats != null)
        {
            if (player == Player.Player2)
            {
                // The camera is looked up by name on every shot, so firing fails if that object is
                // missing.
                cam = GameObject.Find("CamPlayer2").GetComponent<Camera>();
            }
            else
            {
                cam = GameObject.Find("CamPlayer1").GetComponent<Camera>();
            }

            // Spawns one unit along the camera's forward from the character so the shot starts
            // ahead of it.
            GameObject tmp = Instantiate(prefabFire1, transform.position + cam.transform.forward, Quaternion.identity) as GameObject;
            tmp.AddComponent<ImpactFire>();
            tmp.GetComponent<ImpactFire>().SetImpactStats(attackStats[0]);
            tmp.GetComponent<Rigidbody>().velocity = cam.transform.forward * speedFire1;
            tmp.name = prefabFire1.name;
            tmp.transform.SetParent(parent.transform);
            tmp.GetComponent<ImpactFire>().PlayerFocus = player;
            anim.SetTrigger("Fire1");
        }
    }

    public void Fire1_2()
    {
    }

    public void Fire2()
    {
        if(attackStats != null)
        {
            //Instantiation
            if (!isIntantiate)
            {
                if (player == Player.Player2)
                {
                    cam = GameObject.Find("CamPlayer2").GetComponent<Camera>();
                }
                else
                {
                    cam = GameObject.Find("CamPlayer1").GetComponent<Camera>();
                }

                // Kept in a field because later Fire2 calls and the release all work on this same
                // object.
                fire2Object = Instantiate(prefabFire2, transform.position + cam.transform.forward * 0.5f, transform.rotation) as GameObject;
                // The trail stays off while the object sits in front of the character and is
                // turned back on at release.
                fire2Object.GetComponent<TrailRenderer>().enabled = false;

                fire2Scale = fire2Object.transform.localScale;
                fire2Object.name = prefabFire2.name;

                fire2Damage = 0;
                isIntantiate = true;
            }
            //Loading 
            else
            {
                // The object follows the character and its facing on each charge frame.
                fire2Object.transform.position = transform.position + cam.transform.forward * 0.5f;
                fire2Object.transform.rotation = transform.rotation;

                // Growth runs at scaleProgression per second on every axis; at the defaults it
                // grows 1 unit per second up to 0.9.
                if (fire2Scale.x < maxScale)
                {
                    fire2Scale += new Vector3(Time.deltaTime * scaleProgression, Time.deltaTime * scaleProgression, Time.deltaTime * scaleProgression);
                    fire2DamageChargeTimer += Time.deltaTime;
                    // Each time more than 0.1 s has built up, 0.8 damage is added and the timer
                    // resets to zero, dropping the overshoot. That gives a little under 8 per
                    // second of charge, and nothing more once the size cap is reached.
                    if (fire2DamageChargeTimer > tickRateDamageTimer)
                    {
                        fire2Damage += tickRateDamage;
                        fire2DamageChargeTimer = 0;
                    }
                }
                else
                {
                    // Clamps to the cap and counts time spent fully charged; this counter is reset
                    // at release.
                    fire2Scale = new Vector3(maxScale, maxScale, maxScale);
                    fire2Timer += Time.deltaTime;
                }

                fire2Object.transform.localScale = fire2Scale;

                anim.SetBool("LoadingFire", true);

                UpdateParticle();
            }
        }        
    }

    // On realease
    public void Fire2_2()
    {
        // Ignores a release with no charge under way, such as a release that comes before any
        // Fire2 call.
        if (isIntantiate)
        {
            ReleaseFire2();
        }
    }

    public void ShiftActionDown()
    {
        // Sets speed to base plus bonus; at the default bonus this is base + 250.
        config.Speed = speed + speedShiftBonus;
    }

    public void ShiftActionUp()
    {
        config.Speed = speed;
    }

    private void ReleaseFire2()
    {
        ImpactFire imp;
        // Builds the launched impact from the second stats entry. With a charge of 4.8,
        // Mathf.RoundToInt gives 5, and impactValue is lowered by 5.
        AttackStats.FireImpact tmp = new AttackStats.FireImpact(attackStats[1]);
        tmp.impactValue -= Mathf.RoundToInt(fire2Damage);

        if (isDebug)
        {
            Debug.Log(-Mathf.RoundToInt(fire2Damage));
            Debug.Log(tmp.impactValue);
        }

        imp = fire2Object.AddComponent<ImpactFire>();
        imp.SetImpactStats(tmp);
        // Launches along the camera's forward at the moment of release.
        fire2Object.GetComponent<Rigidbody>().velocity = cam.transform.forward * speedFire2;
        fire2Object.transform.SetParent(parent.transform);
        imp.PlayerFocus = player;

        // Clears the charge state so the next Fire2 call spawns a new object.
        fire2Timer = 0;
        fire2Damage = 0;
        fire2DamageChargeTimer = 0;

        // Resets the charge effects: no velocity stretch, radius back to its start value,
        // renderers of 0 and 1 hidden. Effect 2 plays the release burst and is stopped and cleared
        // again by the next charge frame.
        PSR[0].velocityScale = 0;
        ParticleSystem.ShapeModule shape = PS[1].shape;
        shape.radius = originalScale;
        fire2Object.GetComponent<TrailRenderer>().enabled = true;

        PSR[0].enabled = false;
        PSR[1].enabled = false;
        PS[2].Play();

        isIntantiate = false;
        anim.SetTrigger("Fire2");
    }

    private void UpdateParticle()
    {
        // Runs on each charge frame after the first. It restarts the charge effects if stopped and
        // places them on the charge object, turned with the camera. It then grows them toward
        // their caps.
        if(PS[0].isStopped)
        {
            PS[0].Play();
        }
        if (PS[1].isStopped)
        {
            PS[1].Play();
        }

        if(PS[2].isPlaying)
        {
            PS[2].Stop();
            PS[2].Clear();
        }

        speedScale = PSR[0].velocityScale;
        sizeParticle = PS[1].shape.radius;

        // Velocity stretch grows by 0.25 per second and radius by 0.1 per second. For example, a
        // radius of 0.5 reaches the 0.7 cap after about 2 s.
        speedScale += Time.deltaTime * speedScaleParticle;
        sizeParticle += Time.deltaTime * speedSizeParticle;

        PS[0].gameObject.transform.position = fire2Object.transform.position;
        PS[0].gameObject.transform.rotation = cam.transform.rotation;

        PS[1].gameObject.transform.position = fire2Object.transform.position;
        PS[1].gameObject.transform.rotation = cam.transform.rotation;

        if(!PSR[0].enabled)
        {
            PSR[0].enabled = true;
        }
        if (!PSR[1].enabled)
        {
            PSR[1].enabled = true;
        }

        // The cap is checked before the new value is written, so a value can pass its cap by one
        // frame's increment and then stops growing.
        if (PSR[0] && PSR[0].velocityScale < speedVelocityScale)
        {
            PSR[0].velocityScale = speedScale;
        }

        if (PS[1])
        {
            if (PS[1].shape.radius < refSizeParticle)
            {
                ParticleSystem.ShapeModule shape = PS[1].shape;
                shape.radius = sizeParticle;
            }
        }
    }
}
