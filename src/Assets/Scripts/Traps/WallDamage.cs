/*
 * A trap that damages enemies inside its trigger zone, cycling READY, ACTIVE and COOLDOWN once per
 * frame from Update. The trigger callbacks fill listEnemys, and Update prunes its destroyed
 * entries first. READY waits for a non-empty list, then plays a sound and the particles. ACTIVE
 * hits each entry once, and COOLDOWN waits cooldown seconds before rearming.
 */
using UnityEngine;
using System.Collections.Generic;

public class WallDamage : MonoBehaviour
{
	enum WALLDAMAGE_TRAP_STATE
	{
		READY,
		ACTIVE,
		COOLDOWN
	}

	[SerializeField]
	WALLDAMAGE_TRAP_STATE				state;
	private float						timerCooldown = 0;

	[Header("Particles")]
	[SerializeField]
	private ParticleSystem[]			particles;

	[Tooltip("Dégâts appliqués aux ennemis quand ils sont sur le piège")]
	[Range(1, 50)]
	[SerializeField]
	private int							damage = 10;

	/// <summary>
	/// An enemy gets one entry per tagged collider that enters, so it takes damage once per entry.
	/// </summary>
	private List<EntityBasicStats>		listEnemys = new List<EntityBasicStats>();

	[Tooltip("Durée du temps entre 2 activations du piège (en secondes)")]
	[Range(0.1f, 10)]
	[SerializeField]
	private float						cooldown = 1.5f;

	void Start()
	{
		timerCooldown = 0;
	}
	
	void UpdateReady()
	{
		if (listEnemys.Count > 0)
		{
			state = WALLDAMAGE_TRAP_STATE.ACTIVE;

            // Solo games play a 3D flame sound; other games play a 2D laser sound.
            if (GameManager.Instance.IsSolo)
            {
                SoundManagerV2.Play3DSoundAtPoint("TrapFLame", transform.position);
            }
            else
            {
                SoundManagerV2.Play2DSoundAtPoint("TrapLaser", transform.position);
            }

            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].Play();
            }
		}
	}
	
	void UpdateActive()
	{
		foreach (EntityBasicStats s in listEnemys)
		{
            if (s != null)
            {
                // Damage is applied as a negative life change, credited to the player set on the
                // TrapPlayer under this trap's parent.
                s.gameObject.GetComponentInParent<EntityBasicStats>().AddLifeImpactTrap(-damage, transform.parent.GetComponentInChildren<TrapPlayer>().Config.Player);
            }
		}
		
		state = WALLDAMAGE_TRAP_STATE.COOLDOWN;
	}

	void UpdateCooldown()
	{
		// With a cooldown of 1.5 s at 60 fps, the timer runs for about 90 frames, then one more
		// frame resets it.
		if (timerCooldown < cooldown)
		{
			timerCooldown += Time.deltaTime;
		}
		else
		{
			timerCooldown = 0;
			state = WALLDAMAGE_TRAP_STATE.READY;
		}
	}
	
	public void GestionListEnemys()
	{
		// The loop runs backwards so that RemoveAt does not shift unvisited entries and skip them.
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
		switch(state)
		{
		case WALLDAMAGE_TRAP_STATE.READY:
			UpdateReady();
			break;
			
		case WALLDAMAGE_TRAP_STATE.ACTIVE:
			UpdateActive();
			break;
			
		case WALLDAMAGE_TRAP_STATE.COOLDOWN:
			UpdateCooldown();
			break;
		}
	}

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
			// Remove drops only the first matching entry.
			listEnemys.Remove(other.GetComponentInParent<EntityBasicStats>());
		}
	}
}
