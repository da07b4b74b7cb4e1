/*
 * Runs an electric trap with the same READY, ACTIVE and COOLDOWN loop as the other floor traps.
 * Enemies entering its trigger are tracked in a list, and destroyed ones are purged at the start
 * of each Update. When at least one enemy is present, the lightning particles start, and on the
 * next frame every listed enemy is damaged and stunned once and gets a sound and a pooled spark
 * effect. After that a 4 s default cooldown runs before the trap can fire again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElectrickTrap : MonoBehaviour
{
    private enum ELECTRICK_TRAP_STATE { READY, ACTIVE, COOLDOWN }

    #region VARIABLES

    [SerializeField]
    private ELECTRICK_TRAP_STATE state;

    /// <summary>
    /// Counts seconds spent in COOLDOWN and is reset to zero whenever the trap returns to READY.
    /// </summary>
    private float timerCooldown;

    [SerializeField]
    [Header("Particles")]
    private ParticleSystem[] lightningParticles;
    [SerializeField]
    private ParticleSystem stunEffect;

    [SerializeField]
    [Tooltip("Dégâts appliqués directement aux ennemis quand ils sont sur le piège")]
    [Range(1, 50)]
    private int damage = 10;

    [Tooltip("Durée du temps de stun des ennemis (en secondes)")]
    [SerializeField]
    [Range(0.1f, 5)]
    private float stunTime = 1.5f;

    [Tooltip("Durée du temps entre 2 activations du piège (en secondes)")]
    [Range(0.1f, 10)]
    [SerializeField]
    private float cooldown = 4f;

    /// <summary>
    /// Filled and emptied only by the trigger callbacks; an enemy with several enemy-tagged
    /// colliders gets one entry per collider.
    /// </summary>
    private List<EntityBasicStats> listEnemys = new List<EntityBasicStats>();

    #endregion

    #region FUNCTIONS

    private void Start()
    {
        timerCooldown = 0;
    }

    /// <summary>
    /// This only arms the trap; the hits land in UpdateActive on the following frame.
    /// </summary>
    private void UpdateReady()
    {
        if (listEnemys.Count > 0)
        {
            state = ELECTRICK_TRAP_STATE.ACTIVE;

            for (int i = 0; i < lightningParticles.Length; i++)
            {
                //Play particles
                lightningParticles[i].Play();
            }
        }
    }

    /// <summary>
    /// Sound and particles are produced once per enemy, so three enemies on the trap give three
    /// sounds and three spark effects.
    /// </summary>
    private void UpdateActive()
    {
        foreach (EntityBasicStats enemy in listEnemys)
        {
            enemy.gameObject.GetComponentInParent<EntityBasicStats>().AddLifeImpactTrap(-damage, transform.parent.GetComponentInChildren<TrapPlayer>().Config.Player);

            // The full stunTime is passed on each activation; how it combines with a stun already
            // running is left to SetStun.
            enemy.SetStun(stunTime);

            // Solo games use a positional 3D sound and all other games use the 2D variant, which
            // is still given the trap's position.
            if (GameManager.Instance.IsSolo)
            {
                //On joue le son
                SoundManagerV2.Play3DSoundAtPoint("TrapElectrik", transform.position);
            }
            else
            {
                SoundManagerV2.Play2DSoundAtPoint("TrapElectrik", transform.position);
            }

            GameObject stunParticles = PoolManager.Instance.GetObjectFromPool("ElectrikParticles");
            // The spark effect is placed 1.5 units above the enemy's origin and turned to match
            // the enemy's rotation.
            stunParticles.transform.position = enemy.transform.position + Vector3.up * 1.5f;
            stunParticles.transform.rotation = enemy.transform.rotation;
            stunParticles.GetComponent<ParticleSystem>().Play();
        }

        state = ELECTRICK_TRAP_STATE.COOLDOWN;
    }

    private void UpdateCooldown()
    {
        if (timerCooldown < cooldown)
        {
            timerCooldown += Time.deltaTime;
        }
        else
        {
            timerCooldown = 0;
            state = ELECTRICK_TRAP_STATE.READY;
        }
    }

    /// <summary>
    /// Destroyed enemies compare equal to null in Unity; stepping i back keeps the element that
    /// shifted into the removed slot from being skipped.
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
            case ELECTRICK_TRAP_STATE.READY:
                UpdateReady();
                break;
            case ELECTRICK_TRAP_STATE.ACTIVE:
                UpdateActive();
                break;
            case ELECTRICK_TRAP_STATE.COOLDOWN:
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
