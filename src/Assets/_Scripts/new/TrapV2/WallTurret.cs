/*
 * Runs a trap turret that targets entities entering its trigger: players when isTurretEnnemy is
 * set, objects tagged Enemys otherwise. It aims at the first entity in its list and damages it at
 * a fixed interval. Update first prunes destroyed entries, then runs one handler of a COOLDOWN,
 * READY, ACTIVE state machine, then sets activeTrap from the list for the next frame. In ACTIVE,
 * the Fleche child is pointed at the target, and OnVision raycasts to decide whether a structure
 * blocks the shot. Shoot plays the effects, applies damage, shows the laser and schedules
 * StopShoot.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallTurret : MonoBehaviour {
    public enum WALL_TURRET_TRAP_PHASE
    {
        NONE,
        SHOOT,
        BACK
    }

    private enum WALL_TURRET_TRAP_STATE
    {
        READY,
        ACTIVE,
        COOLDOWN
    }

    [SerializeField]
    WALL_TURRET_TRAP_STATE state;
    float timerCooldown;
    [Tooltip("Temps entre 2 activations du piège (en secondes)")]
    [Range(0.1f, 3f)]
    [SerializeField]
    float cooldown = 1.5f;

    float timerCDShoot;
    [Range(0f, 3f)]
    [SerializeField]
    float cdShoot;

    float delaySoundFire;

    bool activeTrap;

    List<EntityBasicStats> listEnemys = new List<EntityBasicStats>();
    [SerializeField]
    int damage = 5;

    GameObject turretObject;
    Quaternion startRotTurretObject;
    Vector3 startRotTurretObject2;

    WALL_TURRET_TRAP_PHASE turretPhase;
    public WALL_TURRET_TRAP_PHASE TurretPhase
    {
        get { return turretPhase; }
        set { turretPhase = value; }
    }

    [SerializeField]
    bool isTurretEnnemy;

    GameObject canon1;
    Transform piedRot;
    [SerializeField]
    ParticleSystem[] muzzleFlash;
    [SerializeField]
    Transform[] fireParticle;

    LineRenderer lr;

    RaycastHit[] targetEnnemy;
    float distEnemy = 100;
    float distStruct = 100;
    EntityBasicStats enemy;
    [SerializeField]
    LayerMask targetMask;

    /// <summary>
    /// Starting in COOLDOWN makes the turret wait cooldown seconds before it can first react. The
    /// Model, Turret and Fleche children are looked up by name.
    /// </summary>
    private void Start()
    {
        state = WALL_TURRET_TRAP_STATE.COOLDOWN;
        timerCooldown = 0;
        timerCDShoot = 0;

        turretObject = transform.parent.FindChild("Model").FindChild("Turret").gameObject;
        startRotTurretObject = turretObject.transform.rotation;
        startRotTurretObject2 = turretObject.transform.localEulerAngles;

        canon1 = transform.parent.FindChild("Model").FindChild("Turret").FindChild("Fleche").gameObject;

        // Only non-enemy turrets have the rotating base piedRot, so every later use of it is
        // guarded by the same flag.
        if (!isTurretEnnemy)
            piedRot = transform.parent.FindChild("Model").FindChild("polySurface2").FindChild("polySurface41").transform;

        TurretPhase = WALL_TURRET_TRAP_PHASE.NONE;

        lr = gameObject.transform.parent.FindChild("Model").GetComponentInChildren<LineRenderer>();
        // The laser starts hidden and is colored by side, red for enemy turrets and green
        // otherwise. It gets two points: the muzzle and the target.
        if (lr != null)
        {
            lr.gameObject.SetActive(false);
            if (isTurretEnnemy)
                lr.SetColors(Color.red, Color.red);
            else
                lr.SetColors(Color.green, Color.green);
            lr.SetWidth(0.01F, 0.01F);
            lr.SetVertexCount(2);
            lr.material = new Material(Shader.Find("Particles/Alpha Blended Premultiply"));
        }

        for (int i = 0; i < fireParticle.Length; i++)
        {
            fireParticle[i].GetComponentInChildren<ParticleSystem>().Stop();
        }
        for (int i = 0; i < muzzleFlash.Length; i++)
        {
            muzzleFlash[i].Stop();
        }
    }

    /// <summary>
    /// Switching to ACTIVE does not skip the rest: the turret still eases back this frame, and
    /// aiming starts next frame.
    /// </summary>
    void UpdateReady()
    {
        if (activeTrap)
        {
            state = WALL_TURRET_TRAP_STATE.ACTIVE;
            TurretPhase = WALL_TURRET_TRAP_PHASE.SHOOT;
        }

        // Quand il ne voit plus personne il recule
        if (!isTurretEnnemy)
            turretObject.transform.rotation = Quaternion.Lerp(turretObject.transform.rotation, startRotTurretObject, Time.deltaTime * 2f);
        else
            turretObject.transform.localEulerAngles = Vector3.Lerp(turretObject.transform.localEulerAngles, startRotTurretObject2, Time.deltaTime * 2f);

        if (!isTurretEnnemy)
            piedRot.localEulerAngles = new Vector3(0, turretObject.transform.localEulerAngles.y, 0);
    }

    void UpdateActive()
    {
        // Any phase other than SHOOT sends the turret to COOLDOWN.
        if (TurretPhase == WALL_TURRET_TRAP_PHASE.SHOOT)
        {
            if (listEnemys.Count != 0 && listEnemys[0] != null)
            {
                // Calcule de la rotation du canon vers la cible
                canon1.transform.LookAt(listEnemys[0].transform.FindChild("TargetTurret").transform);

                if (OnVision())
                {
                    turretObject.transform.rotation = Quaternion.Lerp(turretObject.transform.rotation, canon1.transform.rotation, Time.deltaTime * 10f);

                    // Local yaw is kept in 0 to 180 degrees and roll is zeroed. For example, 200
                    // snaps to 180 and 300 snaps to 0.
                    if (turretObject.transform.localEulerAngles.y > 180f && turretObject.transform.localEulerAngles.y <= 270f)
                        turretObject.transform.localEulerAngles = new Vector3(turretObject.transform.localEulerAngles.x, 180f, 0);
                    else if (turretObject.transform.localEulerAngles.y > 270f)
                        turretObject.transform.localEulerAngles = new Vector3(turretObject.transform.localEulerAngles.x, 0f, 0);
                    else
                        turretObject.transform.localEulerAngles = new Vector3(turretObject.transform.localEulerAngles.x, turretObject.transform.localEulerAngles.y, 0);

                    if (!isTurretEnnemy)
                        piedRot.localEulerAngles = new Vector3(0, turretObject.transform.localEulerAngles.y, 0);

                    if (lr != null)
                    {
                        // Trace du rayon
                        Vector3 target = listEnemys[0].transform.FindChild("TargetTurret").transform.position;
                        // The beam end is raised 0.5 units above the TargetTurret point.
                        target = new Vector3(target.x, target.y + 0.5F, target.z);
                        lr.SetPosition(0, lr.transform.position);
                        lr.SetPosition(1, target);
                    }

                    // The shot timer only advances while the target is visible. With cdShoot 0.5,
                    // the turret fires on the frame the timer reaches 0.5 and then restarts from
                    // 0. With cdShoot 0, it fires every visible frame.
                    if (timerCDShoot < cdShoot)
                    {
                        timerCDShoot += Time.deltaTime;
                    }
                    if (timerCDShoot >= cdShoot)
                    {
                        Shoot();
                        timerCDShoot = 0;
                    }
                }
                else
                {
                    if (lr != null)
                    {
                        lr.gameObject.SetActive(false);
                        lr.gameObject.SetActive(false);
                    }

                    // A blocked view returns to READY but leaves the phase at SHOOT, so the next
                    // activation aims again.
                    state = WALL_TURRET_TRAP_STATE.READY;
                }
            }
            else
            {
                // With no live target, the phase is reset to NONE along with the state.
                state = WALL_TURRET_TRAP_STATE.READY;
                TurretPhase = WALL_TURRET_TRAP_PHASE.NONE;
            }
        }
        else
        {
            state = WALL_TURRET_TRAP_STATE.COOLDOWN;
        }
    }

    void UpdateCooldown()
    {
        // The timer stays at cooldown for one extra frame before READY is entered and the timer is
        // reset.
        if (timerCooldown < cooldown)
        {
            timerCooldown += Time.deltaTime;
        }
        else
        {
            state = WALL_TURRET_TRAP_STATE.READY;
            timerCooldown = 0;
        }
    }

    public void GestionListEnemys()
    {
        // Iterating backward keeps indexes valid after RemoveAt. Destroyed Unity objects compare
        // equal to null, so dead targets are dropped here before any handler reads listEnemys[0].
        for (int i = listEnemys.Count - 1; i >= 0; i--)
        {
            if (listEnemys[i] == null)
            {
                listEnemys.RemoveAt(i);
            }
        }
    }

    void Update()
    {
        GestionListEnemys();

        switch (state)
        {
            case WALL_TURRET_TRAP_STATE.READY:
                UpdateReady();
                break;
            case WALL_TURRET_TRAP_STATE.ACTIVE:
                UpdateActive();
                break;
            case WALL_TURRET_TRAP_STATE.COOLDOWN:
                UpdateCooldown();
                break;
            default:
                break;
        }
        // activeTrap is set after the state handler, so READY reacts to the list as it stood at
        // the end of the previous frame.
        if (listEnemys.Count > 0)
        {
            activeTrap = true;
        }
        else
        {
            activeTrap = false;
            if (lr != null)
            {
                lr.gameObject.SetActive(false);
            }
        }

        if (delaySoundFire >= 0)
        {
            delaySoundFire -= Time.deltaTime;
        }

    }

    public void OnTriggerEnter(Collider other)
    {
        if (isTurretEnnemy)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                // The stats component is taken from the collider's parents. An entity with several
                // tagged colliders is added once per collider.
                listEnemys.Add(other.transform.GetComponentInParent<EntityBasicStats>());

            }
        }
        else
        {
            if (other.gameObject.CompareTag("Enemys"))
            {
                listEnemys.Add(other.transform.GetComponentInParent<EntityBasicStats>());
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (isTurretEnnemy)
        {
            if (other.gameObject.CompareTag("Player"))
            {
                listEnemys.Remove(other.transform.GetComponentInParent<EntityBasicStats>());
            }
        }
        else
        {
            if (other.gameObject.CompareTag("Enemys"))
            {
                listEnemys.Remove(other.transform.GetComponentInParent<EntityBasicStats>());
            }
        }
        // Effects stop and the laser hides whenever any matching collider leaves, even if other
        // targets remain in range.
        if (other.gameObject.CompareTag(isTurretEnnemy ? "Player" : "Enemys"))
        {
            StopShoot();
            if (lr != null)
            {
                lr.gameObject.SetActive(false);
            }
        }
    }

    bool OnVision()
    {
        // The ray runs 150 units along the Fleche's forward axis, filtered by targetMask.
        // distStruct ends as the nearest layer-8 hit from Model, or stays 100 if there is none.
        targetEnnemy = Physics.RaycastAll(canon1.transform.position, canon1.transform.forward, 150F, targetMask);

        distStruct = 100;
        distEnemy = 100;

        for (int i = 0; i < targetEnnemy.Length; i++)
        {
            // Tagged hits set enemy. Enemy turrets look for the Player tag, the others for Enemy,
            // which is a different tag from the Enemys used by the triggers.
            if (isTurretEnnemy)
            {
                if (targetEnnemy[i].transform.CompareTag("Player"))
                {
                    enemy = targetEnnemy[i].transform.GetComponent<EntityBasicStats>();
                }
                else if ((targetEnnemy[i].transform.gameObject.layer == 8) && Vector3.Distance(targetEnnemy[i].point, transform.parent.FindChild("Model").position) < distStruct)
                {
                    distStruct = Vector3.Distance(targetEnnemy[i].point, transform.parent.FindChild("Model").position);
                }
            }
            else
            {
                if (targetEnnemy[i].transform.CompareTag("Enemy"))
                {
                    enemy = targetEnnemy[i].transform.GetComponent<EntityBasicStats>();
                }
                else if ((targetEnnemy[i].transform.gameObject.layer == 8) && Vector3.Distance(targetEnnemy[i].point, transform.parent.FindChild("Model").position) < distStruct)
                {
                    distStruct = Vector3.Distance(targetEnnemy[i].point, transform.parent.FindChild("Model").position);
                }
            }
        }

        if (listEnemys != null)
            distEnemy = Vector3.Distance(listEnemys[0].transform.position, transform.parent.FindChild("Model").position);

        // The view counts as blocked when a layer-8 hit is closer than the first target and a
        // tagged entity was hit. For example, a wall at 4 and a target at 10 return false. enemy
        // is not cleared on the visible path, so a hit from an earlier call still counts.
        if (distStruct < distEnemy && distStruct != 0 && enemy != null)
        {
            // Soit on change d'enemi
            if (listEnemys.Contains(enemy))
            {
                // Removing and reinserting at Count moves the blocked entity to the end, so the
                // next frame aims at another target.
                listEnemys.Remove(enemy);
                listEnemys.Insert(listEnemys.Count, enemy);
            }
            enemy = null;
            return false;
        }
        else
        {
            return true;
        }
    }

    void Shoot()
    {
        for (int i = 0; i < fireParticle.Length; i++)
        {
            fireParticle[i].GetComponentInChildren<ParticleSystem>().Play();
            fireParticle[i].transform.rotation = turretObject.transform.rotation;
        }
        // Solo plays the shot as 3D sound and other modes as 2D.
        if (GameManager.Instance.IsSolo)
        {
            SoundManagerV2.Play3DSoundAtPoint("FirstAttack", transform.position);
        }
        else
        {
            SoundManagerV2.Play2DSoundAtPoint("FirstAttack", transform.position);
        }
        for (int i = 0; i < muzzleFlash.Length; i++)
        {
            muzzleFlash[i].Play();
        }
        // Effects are stopped 0.9 s after each shot. A shot fired sooner starts them again before
        // that call runs.
        Invoke("StopShoot", 0.9f);

        if (isTurretEnnemy)
        {
            // Enemy turrets damage only targets whose Life is at least 0. A target at or below 0
            // after the hit is dropped from the list.
            if (listEnemys[0].GetComponent<EntityBasicStats>().Life >= 0)
            {
                listEnemys[0].gameObject.GetComponentInParent<EntityBasicStats>().AddLifeImpact(-damage);
            }

            if (listEnemys[0].GetComponent<EntityBasicStats>().Life <= 0)
            {
                listEnemys.Remove(listEnemys[0]);
            }
        }
        else
        {
            // Friendly turrets credit the damage to the player stored in the sibling TrapPlayer's
            // config.
            listEnemys[0].gameObject.GetComponentInParent<EntityBasicStats>().AddLifeImpactTrap(-damage, transform.parent.GetComponentInChildren<TrapPlayer>().Config.Player);
        }

        if (lr != null)
            lr.gameObject.SetActive(true);
    }

    void StopShoot()
    {
        for (int i = 0; i < fireParticle.Length; i++)
        {
            fireParticle[i].GetComponentInChildren<ParticleSystem>().Stop();
            // Clear removes particles still alive, so the effect vanishes at once instead of
            // fading out.
            fireParticle[i].GetComponentInChildren<ParticleSystem>().Clear();
        }
        for (int i = 0; i < muzzleFlash.Length; i++)
        {
            muzzleFlash[i].Stop();
            muzzleFlash[i].Clear();
        }
    }
}
