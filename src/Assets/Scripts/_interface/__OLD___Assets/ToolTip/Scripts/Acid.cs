/*
 * Runs an acid floor trap as a three-state loop driven by Update: it waits until an enemy stands
 * in its trigger, then hits every enemy once and sets its acid time, then waits out a cooldown
 * before it can fire again. OnTriggerEnter and OnTriggerExit keep the list of enemies currently on
 * the trap. Each frame first purges destroyed enemies from that list, then runs the handler for
 * the current state. Damage is credited to the player found through the sibling TrapPlayer under
 * the same parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Acid : MonoBehaviour
{
    /// <summary>
    /// READY waits for an enemy, ACTIVE fires for a single frame, and COOLDOWN counts time before
    /// returning to READY.
    /// </summary>
    private enum ACID_TRAP_STATE { READY, ACTIVE, COOLDOWN }

    #region VARIABLES

    [SerializeField]
    private ACID_TRAP_STATE state;

    private float timerCooldown;

    [SerializeField]
    [Header("Particles")]
    private ParticleSystem[] acidParticles;

    [Tooltip("Dégâts appliqués directement aux ennemis quand ils sont sur le piège")]
    [Range(1, 50)]
    [SerializeField]
    private int damage = 5;

    [Tooltip("Durée du temps d'empoisonnement des ennemis (en secondes)")]
    [Range(0.1f, 5)]
    [SerializeField]
    private float acidTime = 2f;

    [Tooltip("Durée du temps entre 2 activations du piège (en secondes)")]
    [Range(0.1f, 10)]
    [SerializeField]
    private float cooldown = 1.5f;

    /// <summary>
    /// One entry is added per enemy-tagged collider that enters, so an enemy with several such
    /// colliders can appear more than once and be damaged once per entry.
    /// </summary>
    private List<EntityBasicStats> listEnemys = new List<EntityBasicStats>();

    #endregion

    #region PROPERTIES

    public float AcidTime { get { return acidTime; } }

    #endregion

    #region FUNCTIONS

    private void Start()
    {
        timerCooldown = 0;
    }

    /// <summary>
    /// Particles start on the same frame as the switch to ACTIVE, but the damage waits for the next
    /// Update.
    /// </summary>
    private void UpdateReady()
    {
        if (listEnemys.Count > 0)
        {
            state = ACID_TRAP_STATE.ACTIVE;

            for (int i = 0; i < acidParticles.Length; i++)
            {
                //Play particles
                acidParticles[i].Play();
            }
        }
    }

    /// <summary>
    /// Each enemy present on that frame takes one hit, so the acid damages once per activation and
    /// not continuously.
    /// </summary>
    private void UpdateActive()
    {
        foreach (EntityBasicStats enemy in listEnemys)
        {
            enemy.gameObject.GetComponentInParent<EntityBasicStats>().AddLifeImpactTrap(-damage, transform.parent.GetComponentInChildren<TrapPlayer>().Config.Player);

            // Every hit overwrites the enemy's TimeAcid with the full acidTime rather than adding
            // to it.
            enemy.TimeAcid = acidTime;
        }

        state = ACID_TRAP_STATE.COOLDOWN;
    }

    /// <summary>
    /// The timer only resets on the frame after it reaches cooldown, so READY arrives one frame
    /// late; with cooldown 1.5 the trap rearms on the first frame after 1.5 s have been counted.
    /// </summary>
    private void UpdateCooldown()
    {
        if (timerCooldown < cooldown)
        {
            timerCooldown += Time.deltaTime;
        }
        else
        {
            timerCooldown = 0;
            state = ACID_TRAP_STATE.READY;
        }
    }

    /// <summary>
    /// Unity's overloaded == treats destroyed objects as null, so enemies destroyed while on the
    /// trap are dropped here; i-- re-checks the element that slid into the freed slot.
    /// </summary>
    public void GestionListEnemys()
    {
        for (int i = 0; i < listEnemys.Count; i++)
        {
            if (listEnemys[i] == null)
            {
                listEnemys.RemoveAt(i);
                i--;
            }
        }
    }

    #endregion

    #region UPDATE

    private void Update()
    {
        GestionListEnemys();

        switch (state)
        {
            case ACID_TRAP_STATE.READY:
                UpdateReady();
                break;
            case ACID_TRAP_STATE.ACTIVE:
                UpdateActive();
                break;
            case ACID_TRAP_STATE.COOLDOWN:
                UpdateCooldown();
                break;
            default:
                break;
        }
    }

    #endregion

    #region TRIGGER

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemys"))
        {
            listEnemys.Add(other.GetComponentInParent<EntityBasicStats>());
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Enemys"))
        {
            listEnemys.Remove(other.GetComponentInParent<EntityBasicStats>());
        }
    }

    #endregion
}
