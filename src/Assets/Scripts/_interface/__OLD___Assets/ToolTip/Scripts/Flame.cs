/*
 * Runs a flame trap as a READY, ACTIVE and COOLDOWN loop whose active phase follows a timed
 * animation instead of a single frame. When an enemy is in the trigger, the trap becomes ACTIVE
 * and timerAnimation starts counting. Damage, fire particles and the sound happen once, at
 * attackFrame. Later thresholds close the fire phase and end the cycle, and then a cooldown runs
 * before the next cycle. The enemy list is kept by the trigger callbacks and purged of destroyed
 * entries at the start of every Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Flame : MonoBehaviour
{
    private enum FLAME_TRAP_STATE { READY, ACTIVE, COOLDOWN }

    #region VARIABLES
    [SerializeField]
    private FLAME_TRAP_STATE state;

    private float timerCooldown;

    /// <summary>
    /// Accumulates time only while ACTIVE and is reset to zero when the trap moves to COOLDOWN.
    /// </summary>
    private float timerAnimation;

    [SerializeField]
    [Tooltip("Dégâts appliqués aux ennemis quand ils sont sur le piège")]
    [Range(1, 50)]
    private int damage = 10;

    [Tooltip("Durée du temps entre 2 activations du piège (en secondes)")]
    [Range(0.1f, 10)]
    [SerializeField]
    private float cooldown = 1.5f;

    /// <summary>
    /// Together, attackFrame, fireTime and totalAnimTime set the active timeline: with the
    /// defaults, damage lands at 0.04 s, the fire phase closes at 1.39 s (0.04 + 1.35), and the
    /// cycle ends at 2.56 s (1.21 + 1.35).
    /// </summary>
    [SerializeField]
    [Tooltip("Temps d'animation à la frame d'attaque")]
    [Header("Animation")]
    private float attackFrame = 0.04f;
    [Tooltip("Temps TOTAL de l'animation")]
    [SerializeField]
    private float totalAnimTime = 1.21f;
    [SerializeField]
    private float fireTime = 1.35f;
    
    [SerializeField]
    [Header("Particles")]
    private ParticleSystem[] fireParticles;

    private List<EntityBasicStats> listEnemys = new List<EntityBasicStats>();
   
    /// <summary>
    /// attackEffectuate limits the damage to a single frame per cycle, and tempAnimIsOpen marks
    /// whether the fire phase is still open.
    /// </summary>
    private bool attackEffectuate;
    private bool tempAnimIsOpen;

    #endregion

    #region FUNCTIONS
    private void Start()
    {
        timerCooldown = 0f;
        timerAnimation = 0f;
    }
    
    /// <summary>
    /// Both flags are reset here so that every new cycle can strike again.
    /// </summary>
    private void UpdateReady()
    {
        if (listEnemys.Count > 0)
        {
            state = FLAME_TRAP_STATE.ACTIVE;
            tempAnimIsOpen = true;
            attackEffectuate = false;
        }
    }

    /// <summary>
    /// The branches form an else-if chain, so at most one stage advances per frame, and each later
    /// stage is checked only once the earlier ones are done.
    /// </summary>
    private void UpdateActive()
    {
        //On update le compteur d'anim
        timerAnimation += Time.deltaTime;

        //On regarde la frame sur laquelle l'effet doit s'acitver
        if (timerAnimation >= attackFrame && !attackEffectuate)
        {
            //On lance une bool pour s'assurer que l'effet ne se lance qu'une fois
            attackEffectuate = true;
            //On joue les particules de feu
            for (int i = 0; i < fireParticles.Length; i++)
            {
                fireParticles[i].Play();
            }

            if (GameManager.Instance.IsSolo)
            {
                //On joue le son
                SoundManagerV2.Play3DSoundAtPoint("TrapFLame", transform.position);
            }
            else
            {
                SoundManagerV2.Play2DSoundAtPoint("TrapFLame", transform.position);
            }

            // Only enemies in the list on this frame are hit; those arriving later in the
            // animation are not damaged until a later cycle.
            ApplyDegats();
        }
        //On regarde le timer de fin d'anim pour couper la boucle
        else if (timerAnimation >= attackFrame + fireTime && tempAnimIsOpen)
        {
            tempAnimIsOpen = false;
        }
        //On vérifie que l'animation est totalement terminée
        else if (timerAnimation >= totalAnimTime + fireTime)
        {
            //On RAZ le timer d'anim
            timerAnimation = 0;
            //On change l'état de l'asset
            state = FLAME_TRAP_STATE.COOLDOWN;
        }
    }

    /// <summary>
    /// The null check skips destroyed entries, which can still be present if this public method is
    /// called outside Update, before the purge has run.
    /// </summary>
    public void ApplyDegats()
    {
        foreach (EntityBasicStats enemy in listEnemys)
        {
            if(enemy != null)
            {
                enemy.gameObject.GetComponentInParent<EntityBasicStats>().AddLifeImpactTrap(-damage, transform.parent.GetComponentInChildren<TrapPlayer>().Config.Player);
            }
        }
    }

    /// <summary>
    /// The cooldown only starts counting after the full active timeline has finished, so with the
    /// defaults a cycle lasts about 2.56 + 1.5 s.
    /// </summary>
    private void UpdateCooldown()
    {
        //On attend un certain temps pour relancer le système
        if (timerCooldown < cooldown)
        {
            timerCooldown += Time.deltaTime;
        }
        else
        {
            timerCooldown = 0;
            state = FLAME_TRAP_STATE.READY;
        }
    }

    /// <summary>
    /// Unity reports destroyed objects as null; decrementing i re-examines the element that moved
    /// down after RemoveAt.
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
            case FLAME_TRAP_STATE.READY:
                UpdateReady();
                break;
            case FLAME_TRAP_STATE.ACTIVE:
                UpdateActive();
                break;
            case FLAME_TRAP_STATE.COOLDOWN:
                UpdateCooldown();
                break;
            default:
                break;
        }
    }

    #endregion

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemys"))
        {
            // The component is looked up on the collider's parents, so every enemy-tagged child
            // collider adds its owner once.
            listEnemys.Add(other.transform.GetComponentInParent<EntityBasicStats>());
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Enemys"))
        {
            listEnemys.Remove(other.transform.GetComponentInParent<EntityBasicStats>());
        }
    }

}
