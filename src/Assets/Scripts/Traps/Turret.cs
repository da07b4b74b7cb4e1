/*
 * Drives a turret trap through a READY, ACTIVE and COOLDOWN state machine that Update runs once
 * per frame. The trigger callbacks keep listEnemys filled with the targets inside range, and
 * Update turns its emptiness into activeTrap, which UpdateReady reads to switch to ACTIVE. While
 * ACTIVE, UpdateActive aims the fleche child at the first target and asks OnVision whether a
 * layer-8 hit lies closer than that target. If not, it turns the turret, draws two line beams and
 * calls Shoot whenever the shot timer reaches cdShoot. With isTurretEnnemy set, the turret targets
 * Player-tagged objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Turret : MonoBehaviour
{
	private enum TURRET_TRAP_STATE
	{
		READY,
		ACTIVE,
		COOLDOWN
	}

	[SerializeField]
	TURRET_TRAP_STATE                   state;

	[Range(0, 3)]
	[SerializeField]
	private float                       cooldown;
	/// <summary>
	/// Seconds spent in COOLDOWN so far, compared against cooldown.
	/// </summary>
	private float                       timerCooldown = 0;

	[Range(0, 3)]
	[SerializeField]
	private float                       cdShoot;
	/// <summary>
	/// Seconds accumulated toward the next shot, compared against cdShoot.
	/// </summary>
	private float                       timerCDShoot = 0;

	/// <summary>
	/// Written at the end of each Update from listEnemys, so UpdateReady sees the value from the
	/// previous frame.
	/// </summary>
	private bool                        activeTrap = false;

	//Composante Meca du Piege
	private GameObject                  turretObject;
	private GameObject                  canon;
	/// <summary>
	/// Rotation captured in Start that UpdateReady eases the turret back to while it has no target.
	/// </summary>
	private Quaternion                  startRotTurretObject;
    private Quaternion                  tempRotTurretObject;
    private Transform                   tempTransformTurret;
	public enum TURRET_TRAP_PHASE
	{
		NONE,
		SHOOT,
		BACK
	};

	[SerializeField]
	private Vector3                     portee;

	private TURRET_TRAP_PHASE           turretPhase;
	/// <summary>
	/// Helper transform pointed at the target each frame. Its rotation is the aim the turret lerps
	/// toward, and its forward is the OnVision ray direction.
	/// </summary>
	private GameObject                  fleche;

	[SerializeField]
	private ParticleSystem[]            muzzleFlash;
	[SerializeField]
	private Transform[]                 fireParticle;
    /// <summary>
    /// Start expects at least two LineRenderers under Model, and later code indexes only entries 0
    /// and 1.
    /// </summary>
    LineRenderer[]                      lr;

	[SerializeField]
	private bool						isTurretEnnemy = false;

	[SerializeField]
	private LayerMask					targetMask;
	private RaycastHit[]				targetEnnemy;
	private EntityBasicStats			enemy;
	
	/// <summary>
	/// Targets inside the trigger. Index 0 is the current target, and OnVision reorders the list to
	/// change it.
	/// </summary>
	private List<EntityBasicStats>		listEnemys = new List<EntityBasicStats>();

	[SerializeField]
	private float						damage = 5;
	/// <summary>
	/// Both are reset to 100 at the start of every OnVision call, so 100 acts as the ceiling when
	/// nothing is hit.
	/// </summary>
	private float						distEnemy = 100;
	private float						distStruct = 100;

    public  TURRET_TRAP_PHASE TurretPhase
    {
        get
        {
            return turretPhase;
        }
        set
        {
            turretPhase = value;
        }
    }

	/// <summary>
	/// Starts in COOLDOWN with zeroed timers, so the turret waits the full cooldown before it can
	/// become READY. It finds its parts by fixed child names under the parent's Model/Harpo
	/// hierarchy, and a missing child throws here.
	/// </summary>
	void Start()
	{
        state = TURRET_TRAP_STATE.COOLDOWN;
        timerCooldown = 0;
        timerCDShoot = 0;

        turretObject = transform.parent.FindChild("Model").FindChild("Harpo").gameObject;
        canon = turretObject.transform.FindChild("Canon").gameObject;
        startRotTurretObject = turretObject.transform.rotation;

        fleche = transform.parent.FindChild("Model").FindChild("Harpo").FindChild("Fleche").gameObject;
        TurretPhase = TURRET_TRAP_PHASE.NONE;

        // Beams start hidden and are only enabled by Shoot. Each beam gets a new material and two
        // vertices, a start and an end point.
        lr              = gameObject.transform.parent.FindChild("Model").GetComponentsInChildren<LineRenderer>();
        if (lr != null)
        {
            for (var i = 0; i < 2; i++)
            {
                lr[i].gameObject.SetActive(false);
                lr[i].SetWidth(0.06f, 0.06f);
                lr[i].SetVertexCount(2);

                lr[i].material = new Material(Shader.Find("Particles/Alpha Blended Premultiply"));
            }
        }

        // Stops every fire and muzzle particle system so none plays before the first shot.
        for (int i = 0; i < fireParticle.Length; i++)
        {
            fireParticle[i].GetComponentInChildren<ParticleSystem>().Stop();
        }
        for (int i = 0; i < muzzleFlash.Length; i++)
        {
            muzzleFlash[i].Stop();
        }

        // Play animation
        turretObject.GetComponentInParent<Animator>().SetTrigger("Deploy");
	}

	/// <summary>
	/// Leaves for ACTIVE as soon as activeTrap is set, but still eases the rotation this frame. The
	/// lerp factor is deltaTime times 2, so at 50 fps the turret closes about 4% of the remaining
	/// angle per frame.
	/// </summary>
	void UpdateReady()
	{
        if (activeTrap == true)
		{
			state = TURRET_TRAP_STATE.ACTIVE;
			TurretPhase = TURRET_TRAP_PHASE.SHOOT;
        }
		turretObject.transform.rotation = Quaternion.Lerp(turretObject.transform.rotation, startRotTurretObject, Time.deltaTime * 2.0f);
		// Keeps only the pitch on the canon and zeroes its other axes.
		canon.transform.localEulerAngles = new Vector3(turretObject.transform.localEulerAngles.x, 0, 0) ;
	}

	/// <summary>
	/// Runs only in the SHOOT phase; any other phase drops straight to COOLDOWN.
	/// </summary>
	void UpdateActive()
	{
		// Update vers la cible détecté =  face à l'ennemie le plus proche
		if (TurretPhase == TURRET_TRAP_PHASE.SHOOT)
		{
            // The first target must still exist, since GestionListEnemys can leave a null behind.
            if (listEnemys.Count != 0 && listEnemys[0] != null)
			{
                // Each target needs a child named TargetTurret, which serves as the aim point.
                fleche.transform.LookAt(listEnemys[0].transform.FindChild("TargetTurret").transform);
				if (OnVision())
                {
                    // Lerps toward the fleche rotation at ten times deltaTime, then splits the
                    // result: the turret body keeps only its yaw and the canon takes the fleche
                    // pitch.
                    turretObject.transform.rotation = Quaternion.Lerp(turretObject.transform.rotation, fleche.transform.rotation, Time.deltaTime * 10.0f);
                    canon.transform.localEulerAngles = new Vector3(fleche.transform.localEulerAngles.x, 0, 0) ;
					turretObject.transform.localEulerAngles = new Vector3(0, turretObject.transform.localEulerAngles.y, 0) ;

                    lr[0].transform.localEulerAngles = canon.transform.localEulerAngles;
                    lr[1].transform.localEulerAngles = canon.transform.localEulerAngles;

                    if (lr != null)
                    {
                        // Sets the beam end points around the aim point. For a target at y = 2,
                        // beam 0 ends at y = 2.5 and beam 1 at y = 2.35, because the second offset
                        // is applied to the already raised value.
                        Vector3 pos = listEnemys[0].transform.FindChild("TargetTurret").transform.position;
                        pos = new Vector3(pos.x, pos.y + 0.5f, pos.z);
                        lr[0].SetPosition(0, lr[0].transform.position);
                        lr[0].SetPosition(1, pos);
                        pos = new Vector3(pos.x, pos.y - 0.15f, pos.z);
                        lr[1].SetPosition(0, lr[1].transform.position);
                        lr[1].SetPosition(1, pos);
                    }

					// Example: with cdShoot 0.5 and deltaTime 0.02, the timer reaches 0.5 after 25
					// frames, the turret fires and the timer resets to 0. With cdShoot 0, it fires
					// every frame.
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
                        lr[0].gameObject.SetActive(false);
                        lr[1].gameObject.SetActive(false);
                    }
                    // The phase stays SHOOT, so UpdateReady moves back to ACTIVE on the next frame
                    // while targets remain.
                    state = TURRET_TRAP_STATE.READY;
                }
			}
			else
			{
				// With no valid first target, the phase is cleared as well as the state.
				state = TURRET_TRAP_STATE.READY;
				TurretPhase = TURRET_TRAP_PHASE.NONE;
            }
        }
        else
        {
            state = TURRET_TRAP_STATE.COOLDOWN;
        }
	}

	/// <summary>
	/// Example: with cooldown 1 and deltaTime 0.02, the timer passes 1 after about 50 frames and
	/// the state moves to READY on the following frame.
	/// </summary>
	void UpdateCooldown()
	{
        if (timerCooldown < cooldown)
        {
            timerCooldown += Time.deltaTime;
        }
        else
        {
            state = TURRET_TRAP_STATE.READY;
            timerCooldown = 0;
        }
	}

	/// <summary>
	/// Removes destroyed targets. An index is skipped after each RemoveAt, so adjacent nulls may
	/// take more than one frame to clear.
	/// </summary>
	public void GestionListEnemys()
	{
		for (int i = 0; i < listEnemys.Count; i++)
		{
			if (listEnemys[i] == null)
            {
				listEnemys.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Pruning runs before the state update, and activeTrap is refreshed after it. Beams are hidden
	/// on any frame that ends with no targets.
	/// </summary>
	void Update()
	{
		GestionListEnemys();

		switch(state)
		{
		case TURRET_TRAP_STATE.READY:
			UpdateReady();
			break;

		case TURRET_TRAP_STATE.ACTIVE:
			UpdateActive();
			break;

		case TURRET_TRAP_STATE.COOLDOWN:
			UpdateCooldown();
			break;
		}
		if (listEnemys.Count > 0)
		{
			activeTrap = true;
		}
		else
		{
			activeTrap = false;
            if (lr != null)
            {
                lr[0].gameObject.SetActive(false);
                lr[1].gameObject.SetActive(false);
            }
		}
	}

	// Raycast le faisceau de la flèche pour savoir l'ennemi le plus proche tu tour: Distance T2 < D2 
	bool OnVision()
	{
        targetEnnemy = Physics.RaycastAll(transform.parent.FindChild("Model").FindChild("Harpo").FindChild("Fleche").position, fleche.transform.forward, 150, targetMask);
		
		distStruct = 100;
		distEnemy = 100;

		for (int i = 0; i < targetEnnemy.Length; i++)
		{
			if (isTurretEnnemy == true)
			{
				if (targetEnnemy[i].collider.transform.CompareTag("Player"))
				{
					enemy = targetEnnemy[i].transform.GetComponentInParent<EntityBasicStats>();
				}
				
				if ((targetEnnemy[i].transform.gameObject.layer == 8) && (Vector3.Distance(targetEnnemy[i].point, transform.parent.FindChild("Model").position)) < distStruct)
				{
					distStruct = Vector3.Distance(targetEnnemy[i].point, transform.parent.FindChild("Model").position);
				}
			}
			else
			{
				if (targetEnnemy[i].collider.transform.CompareTag("Enemy"))
				{
					enemy = targetEnnemy[i].transform.GetComponentInParent<EntityBasicStats>();
				}
				
				if ((targetEnnemy[i].transform.gameObject.layer == 8) && ((Vector3.Distance(targetEnnemy[i].point, transform.parent.FindChild("Model").position))) < distStruct)
				{
					distStruct = Vector3.Distance(targetEnnemy[i].point, transform.parent.FindChild("Model").position);
				}
			}
		}
		
		if (listEnemys != null)
		{
			// Measured from the Model child to the target's root position, not to its TargetTurret
			// point.
			distEnemy = Vector3.Distance(listEnemys[0].transform.position, transform.parent.FindChild("Model").position);
        }
		
		// Example: a layer-8 hit at 4 and the target at 10 returns false. If the tagged hit is in
		// the list, it is moved to the end, so the next frame aims at another target.
		if ((distStruct < distEnemy) && (distStruct != 0) && (enemy != null))
		{
			if (listEnemys.Contains(enemy))
			{
				listEnemys.Remove(enemy);
				listEnemys.Insert(listEnemys.Count, enemy);
			}

			enemy = null;
			return (false);
		}
		else
        {
			return (true);
		}
	}

	/// <summary>
	/// Targets are appended in entry order, so the earliest remaining entrant is fired at first.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		if (isTurretEnnemy)
		{
			if (other.gameObject.CompareTag("Player"))
			{
				listEnemys.Add(other.transform.GetComponentInParent<EntityBasicStats>());
			}
		}
		else if (other.gameObject.CompareTag("Enemys"))
		{
			listEnemys.Add(other.transform.GetComponentInParent<EntityBasicStats>());
		}
	}

	/// <summary>
	/// Any exit, including from untagged objects, calls StopShoot and hides both beams.
	/// </summary>
	public void OnTriggerExit(Collider other)
	{
		if (isTurretEnnemy)
		{
			if (other.gameObject.CompareTag("Player"))
			{
				listEnemys.Remove(other.transform.GetComponentInParent<EntityBasicStats>());
			}
		}
		else if (other.gameObject.CompareTag("Enemys"))
		{
			listEnemys.Remove(other.transform.GetComponentInParent<EntityBasicStats>());
		}

		StopShoot();

        if (lr != null)
        {
            lr[0].gameObject.SetActive(false);
            lr[1].gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// Schedules StopShoot after 2 seconds through Invoke. The enemy variant drops the target once
	/// its Life reaches 0. The player variant credits the damage to the Config.Player of the
	/// TrapPlayer found under this trap's parent.
	/// </summary>
	void Shoot()
	{
		Invoke("StopShoot", 2);

		if (isTurretEnnemy)
		{
            listEnemys[0].gameObject.GetComponentInParent<EntityBasicStats>().AddLifeImpact(-damage);
            if (listEnemys[0].GetComponent<EntityBasicStats>().Life <= 0)
            {
                listEnemys.Remove(listEnemys[0]);
            }
		}
		else
		{
            listEnemys[0].gameObject.GetComponentInParent<EntityBasicStats>().AddLifeImpactTrap(-damage, transform.parent.GetComponentInChildren<TrapPlayer>().Config.Player);
		}

		if (lr != null)
		{
			lr[0].gameObject.SetActive(true);
			lr[1].gameObject.SetActive(true);
		}
    }

	void StopShoot()
	{
	}
}
