/*
 * Applies an attack's FireImpact to whatever this object touches, and runs the explosion and
 * pooling for objects that are used up by the contact. SetImpactStats must be called before any
 * contact, because both collision callbacks read fireImpact; PlayerFocus supplies the player
 * credited for instant damage. OnCollisionEnter and OnTriggerEnter share the same rules. Heal and
 * HealOverTime impacts ignore every contact. Enemy contacts apply the effect through
 * EnemiesCollider, and other contacts play the explosion and send the object back to its pool.
 */
using UnityEngine;

public class ImpactFire : MonoBehaviour
{
	/// <summary>
	/// Holds the reference passed to SetImpactStats, not a copy, so any edit made to that same
	/// object after the call is what gets applied at impact.
	/// </summary>
	AttackStats.FireImpact fireImpact;

	/// <summary>
	/// Pool key used only by GoBackInPool; the collision paths return the object through PoolData
	/// instead.
	/// </summary>
	string parentPool = string.Empty;

	Player player;

	/// <summary>
	/// Maps the impact type to one stats call. InstantDamage passes impactValue and the owning
	/// player. DamageOverTime adds tickRate and duration. Freeze passes impactValue as the slow
	/// value for duration, and Stun uses only duration. Any other type, Heal included, does nothing
	/// here.
	/// </summary>
	private void EnemiesCollider(EntityBasicStats entityStats)
	{
		switch (fireImpact.fireImpactType)
		{
		case FireImpactType.InstantDamage:
			entityStats.AddLifeImpact(fireImpact.impactValue, player);
			break;
		case FireImpactType.DamageOverTime:
			entityStats.SetImpactOverTime(fireImpact.impactValue, fireImpact.tickRate, fireImpact.duration);
			break;
		case FireImpactType.Freeze:
			entityStats.SetSlow(fireImpact.impactValue, fireImpact.duration);
			break;
		case FireImpactType.Stun:
			entityStats.SetStun(fireImpact.duration);
			break;
		}
	}

	public void SetImpactStats(AttackStats.FireImpact fireImpact)
	{
		this.fireImpact = fireImpact;
	}

	public void SetPoolName(string name)
	{
		parentPool = name;
	}

	public void GoBackInPool()
	{
		PoolManager.Instance.AddObjectInPool(this.parentPool, this.gameObject);
	}

	public Player PlayerFocus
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

	// Use this for initialization
	void Start()
	{
		
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Healing impacts skip all contact handling, so the object neither damages nor explodes
		// and stays active.
		if (fireImpact.fireImpactType != FireImpactType.Heal && fireImpact.fireImpactType != FireImpactType.HealOverTime)
		{
			// The Enemy tag or layer 12 counts as a target. GetComponentInParent lets a hit on a
			// child collider reach the stats on the entity above it.
			if ((collision.transform.CompareTag("Enemy") || collision.gameObject.layer == 12) )
			{
				EntityBasicStats basicStat = collision.transform.GetComponentInParent<EntityBasicStats>();

				if (basicStat != null)
				{
					EnemiesCollider(basicStat);
				}

				// Only projectiles are used up by an enemy hit; other fire types apply their
				// effect and stay active for later contacts.
				if (fireImpact.fireType == FireType.Projectile)
				{
					var rocketExplosion = PoolManager.Instance.GetObjectFromPool("ExplosionRocketParticles");

                    // Solo play gets a positional 3D explosion sound; otherwise a 2D sound is
                    // played at the same point.
                    if (GameManager.Instance.IsSolo)
                    {
                        SoundManagerV2.Play3DSoundAtPoint("MissileExplosion", transform.position);
                    }
                    else
                    {
                        SoundManagerV2.Play2DSoundAtPoint("MissileExplosion", transform.position);
                    }


                    rocketExplosion.transform.position = this.transform.position;
					rocketExplosion.GetComponent<ParticleSystem>().Play();

					// The first birth sub-emitter is unparented before the projectile leaves, so
					// its particles stay where they are instead of following the projectile. Its
					// ParentData is given the old parent transform and 1f.
					if (this.GetComponentInChildren<ParticleSystem>() != null)
					{
						ParticleSystem.SubEmittersModule subEmittersModule = this.GetComponentInChildren<ParticleSystem>().subEmitters;
						subEmittersModule.birth0.transform.parent = null;
						subEmittersModule.birth0.transform.GetComponent<ParentData>().SetParent(this.GetComponentInChildren<ParticleSystem>().transform, 1f);
					}

					GetComponent<PoolData>().GoBackToPool();
				}
			}

			else if (!collision.transform.CompareTag("Enemy") ||
					collision.gameObject.layer == 8 )
			{
				// Any contact that failed the enemy test reaches this branch, because its first
				// operand is then always true. The object explodes whatever its fire type, and it
				// is destroyed when it has no PoolData.
				var rocketExplosion = PoolManager.Instance.GetObjectFromPool("ExplosionRocketParticles");

                if (GameManager.Instance.IsSolo)
                {
                    SoundManagerV2.Play3DSoundAtPoint("MissileExplosion", transform.position);
                }
                else
                {
                    SoundManagerV2.Play2DSoundAtPoint("MissileExplosion", transform.position);
                }

                rocketExplosion.transform.position = this.transform.position;
				rocketExplosion.GetComponent<ParticleSystem>().Play();

				if (this.GetComponentInChildren<ParticleSystem>() != null)
				{
					ParticleSystem.SubEmittersModule subEmittersModule = this.GetComponentInChildren<ParticleSystem>().subEmitters;
					subEmittersModule.birth0.transform.parent = null;
					subEmittersModule.birth0.transform.GetComponent<ParentData>().SetParent(this.GetComponentInChildren<ParticleSystem>().transform, 1f);
				}

				if (GetComponent<PoolData>() != null) GetComponent<PoolData>().GoBackToPool(); else Destroy(gameObject);
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Same rules as OnCollisionEnter, applied to trigger colliders; the stats lookup starts
		// from the touched Collider itself.
		if (fireImpact.fireImpactType != FireImpactType.Heal && fireImpact.fireImpactType != FireImpactType.HealOverTime)
		{
			if( (other.CompareTag("Enemy") || other.gameObject.layer == 12) )
			{
				EntityBasicStats basicStat = other.GetComponentInParent<EntityBasicStats>();

				if (basicStat != null)
				{
					EnemiesCollider(basicStat);
				}

				if (fireImpact.fireType == FireType.Projectile)
				{
					var rocketExplosion = PoolManager.Instance.GetObjectFromPool("ExplosionRocketParticles");

                    if (GameManager.Instance.IsSolo)
                    {
                        SoundManagerV2.Play3DSoundAtPoint("MissileExplosion", transform.position);
                    }
                    else
                    {
                        SoundManagerV2.Play2DSoundAtPoint("MissileExplosion", transform.position);
                    }

                    rocketExplosion.transform.position = this.transform.position;
					rocketExplosion.GetComponent<ParticleSystem>().Play();

					if (this.GetComponentInChildren<ParticleSystem>() != null)
					{
						ParticleSystem.SubEmittersModule subEmittersModule = this.GetComponentInChildren<ParticleSystem>().subEmitters;
						subEmittersModule.birth0.transform.parent = null;
						subEmittersModule.birth0.transform.GetComponent<ParentData>().SetParent(this.GetComponentInChildren<ParticleSystem>().transform, 1f);
					}

					GetComponent<PoolData>().GoBackToPool();
				}
			}

			else if(!other.CompareTag("Enemy") ||
					other.gameObject.layer == 8 )
			{
				// Non-enemy trigger contacts explode and leave the same way as non-enemy
				// collisions.
				var rocketExplosion = PoolManager.Instance.GetObjectFromPool("ExplosionRocketParticles");

                if (GameManager.Instance.IsSolo)
                {
                    SoundManagerV2.Play3DSoundAtPoint("MissileExplosion", transform.position);
                }
                else
                {
                    SoundManagerV2.Play2DSoundAtPoint("MissileExplosion", transform.position);
                }

                rocketExplosion.transform.position = this.transform.position;
				rocketExplosion.GetComponent<ParticleSystem>().Play();

				if (this.GetComponentInChildren<ParticleSystem>() != null)
				{
					ParticleSystem.SubEmittersModule subEmittersModule = this.GetComponentInChildren<ParticleSystem>().subEmitters;
					subEmittersModule.birth0.transform.parent = null;
					subEmittersModule.birth0.transform.GetComponent<ParentData>().SetParent(this.GetComponentInChildren<ParticleSystem>().transform, 1f);
				}

				if (GetComponent<PoolData>() != null) GetComponent<PoolData>().GoBackToPool(); else Destroy(gameObject);
			}
		}
	}

}
