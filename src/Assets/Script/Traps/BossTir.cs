/*
 * Runs a turret that aims its Canon child at the first Player-tagged entity inside its trigger and
 * damages it on a timer. Trigger enter and exit keep a list of those entities' EntityBasicStats,
 * and Update drops destroyed entries before ticking a COOLDOWN, READY, ACTIVE state machine. While
 * the turret is active, OnVision raycasts along the barrel to check whether a layer 8 hit stands
 * closer than the target. If so, the target is moved to the back of the list and the turret falls
 * back to READY. Shoot plays the effects and sound, applies damage and schedules StopShoot to
 * clear the particles.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossTir : MonoBehaviour
{
    public enum WALL_TURRET_TRAP_PHASE { NONE, SHOOT, BACK }
    private enum WALL_TURRET_TRAP_STATE { READY, ACTIVE, COOLDOWN }

    [SerializeField]
    private WALL_TURRET_TRAP_STATE state;

    [SerializeField]
    [TooltipAttribute("Temps entre 2 activations du piège (en secondes)")]
    [Range(0.1f, 3)]
    private float cooldown = 1.5f;
    private float timerCooldown;

    // Trackant le Joueur et l'IA
    private List<EntityBasicStats> listEnemys = new List<EntityBasicStats>();

    [SerializeField]
    private int damage = 5;
    /// <summary>
    /// Seconds between shots while a visible target is held. At 0 the turret fires on every active
    /// frame.
    /// </summary>
    [Range(0, 3)]
    [SerializeField]
    private float cdShoot;
    float timerCDShoot;

    private float delaySoundFire;
    private bool activeTrap;


    //----------------- POUR LA TOURELLE -------------------------
    private GameObject turretObject;
    private Quaternion startRotTurretObject;
    private WALL_TURRET_TRAP_PHASE turretPhase;
    private GameObject canon1;
    private Transform piedRot;

    [SerializeField] private ParticleSystem[] muzzleFlash;
    [SerializeField] private Transform[] fireParticle;

    private LineRenderer lr;
    private RaycastHit[] targetEnnemy;
    [SerializeField] private LayerMask targetMask;

    private float distEnemy = 100f;
    private float distStruct = 100f;

    private EntityBasicStats enemy;

    public WALL_TURRET_TRAP_PHASE TurretPhase
    {
        get { return turretPhase; }
        set { turretPhase = value; }
    }


    // Use this for initialization
    void Start()
    {
        state = WALL_TURRET_TRAP_STATE.COOLDOWN;
        timerCooldown = 0;
        timerCDShoot = 0;

        canon1 = transform.FindChild("Canon").gameObject;

        TurretPhase = WALL_TURRET_TRAP_PHASE.NONE;

        // Expects a child named Line carrying a LineRenderer. It draws the aim line while the
        // turret fires and starts hidden.
        lr = gameObject.transform.FindChild("Line").GetComponent<LineRenderer>();
        if (lr != null)
        {
            lr.gameObject.SetActive(false);
            lr.SetColors(Color.green, Color.green);
            lr.SetWidth(0.01f, 0.01f);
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
	
	void UpdateReady()
    {
        // activeTrap is computed at the end of the previous Update, so the switch to ACTIVE comes
        // one frame after the list becomes non-empty.
        if (activeTrap)
        {
            state = WALL_TURRET_TRAP_STATE.ACTIVE;
            //passage en activé -> en phase avec le Start() de l'état Actif.
            TurretPhase = WALL_TURRET_TRAP_PHASE.SHOOT;//voir TurretPhase.SHOOT 
        }
    }

    void UpdateActive()
    {
        
        if (TurretPhase == WALL_TURRET_TRAP_PHASE.SHOOT)
        {

            //Tourne la tourelle en direction du 1er joueur de la liste listEnemys
            if (listEnemys.Count != 0 && listEnemys[0] != null)
            {
                // Only listEnemys[0] is aimed at and damaged; OnVision changes the target by
                // reordering the list.
                canon1.transform.LookAt(listEnemys[0].transform);

                if (OnVision())
                {
                    if (lr != null)
                    {
                        Vector3 vectFire = listEnemys[0].transform.position;
                        // The aim line ends half a unit above the target's position.
                        vectFire = new Vector3(vectFire.x, vectFire.y + 0.5f, vectFire.z);
                        lr.SetPosition(0, lr.transform.position);
                        lr.SetPosition(1, vectFire);
                    }
                    // The timer counts up to cdShoot and resets after each shot. The two separate
                    // checks let a shot happen in the same frame the timer reaches the limit.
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
                    // A blocked line of sight drops back to READY. While the list is not empty,
                    // READY returns to ACTIVE on the next frame, now aiming at the reordered first
                    // entry.
                    state = WALL_TURRET_TRAP_STATE.READY;
                }
            }
            else
            {
                // With no target left, the phase is reset so READY has to set SHOOT again.
                state = WALL_TURRET_TRAP_STATE.READY;
                TurretPhase = WALL_TURRET_TRAP_PHASE.NONE;
            }
        }
        else
        {
            // ACTIVE leads to COOLDOWN only when the phase is something other than SHOOT, for
            // instance after it is set from outside through TurretPhase.
            state = WALL_TURRET_TRAP_STATE.COOLDOWN;
        }
    }

    void UpdateCooldown()
    {
        // Counts up to cooldown seconds, 1.5 by default, then switches to READY and resets the
        // timer.
        if(timerCooldown < cooldown)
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
       // Walks backwards so RemoveAt does not shift entries that still need checking. Entries
       // whose objects were destroyed compare equal to null in Unity and are dropped.
       for (int i = listEnemys.Count - 1; i >= 0; i--)
        {
            if (listEnemys[i] == null)
            {
                listEnemys.RemoveAt(i);
            }
        }
    }

	// Update is called once per frame
	void Update ()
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
        if (listEnemys.Count > 0)
        {
            activeTrap = true;
        }
        else
        {
            activeTrap = false;

            // On cache le line renderer de la tourelle quand on ne vois plus de ennemi !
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
        if (other.gameObject.CompareTag("Player"))
        {
            // Each Player-tagged collider that enters adds the EntityBasicStats found on it or a
            // parent, so an entity with two such colliders is listed twice. Exit removes one
            // occurrence per collider.
            listEnemys.Add(other.transform.GetComponentInParent<EntityBasicStats>());
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            listEnemys.Remove(other.transform.GetComponentInParent<EntityBasicStats>());

            // Leaving also cuts any shot effects still playing.
            StopShoot();

            if (lr != null)
            {
                lr.gameObject.SetActive(false);
            }
        }
 
    }

    private bool OnVision()
    {
        // Casts up to 150 units along the barrel, filtered by targetMask.
        targetEnnemy = Physics.RaycastAll(canon1.transform.position, canon1.transform.forward, 150, targetMask);

        // Both distances reset to 100 on each call, so an obstacle hit 100 or more units from the
        // Model child never counts as nearer.
        distStruct = 100;
        distEnemy = 100;

        for (int i = 0; i < targetEnnemy.Length; i++)
        {
            // The last Player-tagged hit in the array is kept in enemy. For layer 8 hits, the
            // smallest distance from the hit point to the parent's Model child is kept.
            if (targetEnnemy[i].transform.CompareTag("Player"))
            {
                enemy = targetEnnemy[i].transform.GetComponent<EntityBasicStats>();
            }
            else if (targetEnnemy[i].transform.gameObject.layer == 8)
            {
                if (Vector3.Distance(targetEnnemy[i].point, transform.parent.FindChild("Model").position) < distStruct)
                    distStruct = Vector3.Distance(targetEnnemy[i].point, transform.parent.FindChild("Model").position);
            }
        }
        if (listEnemys != null)
        {
            distEnemy = Vector3.Distance(listEnemys[0].transform.position, transform.parent.FindChild("Model").position);
        }
        // Example: an obstacle hit 3 units from Model and a target 7 units away gives 3 < 7, so
        // the view counts as blocked. The recorded player is moved to the end of the list, enemy
        // is cleared and false is returned. In every other case the target counts as visible.
        if (distStruct < distEnemy && distStruct != 0 && enemy != null)
        {
            if (listEnemys.Contains(enemy))
            {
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

    private void Shoot()
    {
        // Each fire particle is turned to the barrel's rotation as it plays.
        for (int i = 0; i < fireParticle.Length; i++)
        {
            fireParticle[i].GetComponentInChildren<ParticleSystem>().Play();
            fireParticle[i].transform.rotation = canon1.transform.rotation;
        }
        // Solo games use a positioned 3D sound; other games use the 2D variant.
        if (GameManager.Instance.IsSolo)
        {
            SoundManagerV2.Play3DSoundAtPoint("AttackBoss", this.transform.position);
        }
        else
        {
            SoundManagerV2.Play2DSoundAtPoint("AttackBoss", this.transform.position);
        }
        for (int i = 0; i < muzzleFlash.Length; i++)
        {
            muzzleFlash[i].Play();
        }
        // Invoke de 0.9 seconde pour ne pas afficher les particules longtemps
        Invoke("StopShoot", 0.9f);

        // Ajoute -x pv à l'ennemi qui se trouve dans la liste
        listEnemys[0].AddLifeImpact(-damage);
        if (lr != null)
        {
            lr.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Stops and clears every particle system so no leftover particles stay visible. It runs 0.9
    /// seconds after each shot and whenever a target leaves.
    /// </summary>
    private void StopShoot()
    {
        for (int i = 0; i < fireParticle.Length; i++)
        {
            fireParticle[i].GetComponentInChildren<ParticleSystem>().Stop();
            fireParticle[i].GetComponentInChildren<ParticleSystem>().Clear();
        }
        for (int i = 0; i < muzzleFlash.Length; i++)
        {
            muzzleFlash[i].Stop();
            muzzleFlash[i].Clear();
        }
    }
}
