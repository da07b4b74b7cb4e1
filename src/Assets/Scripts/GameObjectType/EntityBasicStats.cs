using UnityEngine;
using System.Collections;

/// <summary>
/// Vie et états d'une entité (joueur, ennemi, boss) : dégâts, soins, poison, mort.
/// </summary>
public class EntityBasicStats : MonoBehaviour
{
    #region VARIABLES

    [SerializeField]
    private float life = 100;

    [SerializeField]
    private float lifeMax = 100;

    [Tooltip("Dégâts du poison de l'acide à chaque tick")]
    [SerializeField]
    private float acidDamage = 1;

    [Tooltip("Temps entre 2 ticks de poison (en secondes)")]
    [SerializeField]
    private float acidTickRate = 0.5f;

    private bool isDead;
    private bool isImmortal;
    private bool isFreeze;
    private bool isSlowdown;
    private float timeAcid;
    private bool isPoisoned;

    // Dernier joueur (tir ou propriétaire du piège) à avoir touché l'entité : crédité du poison et des dégâts sur la durée
    private Player? lastAttacker;

    #endregion

    #region PROPERTIES

    public float Life { get { return life; } set { life = value; } }

    public float LifeMax { get { return lifeMax; } set { lifeMax = value; } }

    public bool IsDead { get { return isDead; } }

    public bool IsImmortal { get { return isImmortal; } set { isImmortal = value; } }

    public bool IsFreeze { get { return isFreeze; } set { isFreeze = value; } }

    public bool IsSlowdown { get { return isSlowdown; } set { isSlowdown = value; } }

    // Empoisonne l'entité pendant value secondes
    public float TimeAcid
    {
        set
        {
            timeAcid = value;
            // A second application while poisoned only replaces the remaining time. The running
            // coroutine keeps ticking with the new value.
            if (!isPoisoned && !isDead)
            {
                StartCoroutine(Poison());
            }
        }
    }

    #endregion

    #region FUNCTIONS

    // value négatif = dégâts
    public void AddLifeImpact(float value)
    {
        // No attacker is passed. An enemy killed this way credits no player kill, but the
        // achievement kill count still rises.
        Impact(value, null);
    }

    // Touché par le tir d'un joueur
    public void AddLifeImpact(float value, Player attacker)
    {
        lastAttacker = attacker;
        // The hit marker shows only when damage was applied, never on a dead or immortal target.
        if (Impact(value, attacker))
        {
            UIHitMarker hitMarker = FindObjectOfType<UIHitMarker>();
            if (hitMarker != null)
            {
                hitMarker.ActivateHitMarker((int)attacker);
            }
        }
    }

    // Touché par le piège d'un joueur
    public void AddLifeImpactTrap(float value, Player trapOwner)
    {
        lastAttacker = trapOwner;
        Impact(value, trapOwner);
    }

    public void SetImpactOverTime(float value, float tickRate, float duration)
    {
        StartCoroutine(ImpactOverTime(value, tickRate, duration));
    }

    public void SetSlow(float value, float duration)
    {
        GetComponent<IEntiyState>().SetSlow(value, duration);
    }

    public void SetStun(float duration)
    {
        GetComponent<IEntiyState>().SetStun(duration);
    }

    public void SetLife(float value)
    {
        float oldLife = life;
        life = value;
        // Sets isDead directly without calling Death, so no stats, respawn or destruction follow
        // from here.
        isDead = life <= 0;
        UpdatePlayerUI(life > oldLife);
    }

    // Après seconds secondes, IsImmortal = value
    public IEnumerator Immortal(bool value, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        isImmortal = value;
    }

    // Applique value à la vie ; false si l'entité est morte ou immortelle (aucun dégât)
    private bool Impact(float value, Player? attacker)
    {
        // Healing still applies to an immortal entity; only negative values are blocked.
        if (isDead || (isImmortal && value < 0))
        {
            return false;
        }

        // Clamped to 0..lifeMax, e.g. 95 + 10 with a max of 100 gives 100.
        life = Mathf.Clamp(life + value, 0, lifeMax);
        UpdatePlayerUI(value > 0);

        if (life <= 0)
        {
            // isDead is set before Death, so later impacts return false and Death runs once.
            isDead = true;
            Death(attacker);
        }
        return true;
    }

    // Joueur mort : redemande sa mort au PlayerInstantiator jusqu'à sa réapparition
    private void Update()
    {
        if (isDead && GetComponent<PlayerConfig>() != null)
        {
            FindObjectOfType<PlayerInstantiator>().Death(gameObject);
        }
    }

    // Joueur : met à jour sa barre de vie et la vie retenue par le GameManager
    private void UpdatePlayerUI(bool isHeal)
    {
        PlayerConfig config = GetComponent<PlayerConfig>();
        if (config == null)
        {
            return;
        }

        UILifePlayers uiLife = FindObjectOfType<UILifePlayers>();
        if (uiLife != null)
        {
            uiLife.TriggerUpdateUILifePlayer[(int)config.Player] = true;
            if (isHeal)
            {
                uiLife.TriggerAddLifePlayer[(int)config.Player] = true;
            }
        }
        GameManager.Instance.UpdatePlayersLifeRef();
    }

    private void Death(Player? attacker)
    {
        PlayerConfig config = GetComponent<PlayerConfig>();

        // Mort d'un joueur : il réapparaîtra via le PlayerInstantiator
        if (config != null)
        {
            if (config.Player == Player.Player1)
            {
                StatManager.Instance.IncrementDeathJ1();
            }
            else if (config.Player == Player.Player2)
            {
                StatManager.Instance.IncrementDeathJ2();
            }
            FindObjectOfType<PlayerInstantiator>().Death(gameObject);
            // A player is never destroyed here. It returns before the enemy kill credit, gold drop
            // and Destroy.
            return;
        }

        // Mort d'un ennemi : kill au joueur, boulon d'or, puis il quitte le jeu
        if (attacker == Player.Player1)
        {
            StatManager.Instance.IncementMobTueJ1();
        }
        else if (attacker == Player.Player2)
        {
            StatManager.Instance.IncementMobTueJ2();
        }
        AchievementsManager.Instance.EnemysKilled++;
        AchievementsManager.Instance.AchievKills();

        IA ia = GetComponent<IA>();
        if (ia != null)
        {
            // Gold drops only for entities with an IA component, and only when the pool hands out
            // an object.
            GameObject gold = PoolManager.Instance.GetObjectFromPool("Boulon");
            if (gold != null)
            {
                gold.transform.position = transform.position;
                gold.GetComponent<Gold>().GoldValue = ia.GoldValue;
            }
        }

        Destroy(gameObject);
    }

    #endregion

    #region COROUTINES

    private IEnumerator Poison()
    {
        isPoisoned = true;
        // The first tick comes after one acidTickRate. With TimeAcid 2 and the defaults, 4 ticks
        // deal 4 damage.
        while (timeAcid > 0 && !isDead)
        {
            yield return new WaitForSeconds(acidTickRate);
            timeAcid -= acidTickRate;
            // Each tick credits lastAttacker at tick time, so a later hit by the other player
            // moves the kill credit.
            Impact(-acidDamage, lastAttacker);
        }
        isPoisoned = false;
    }

    private IEnumerator ImpactOverTime(float value, float tickRate, float duration)
    {
        // Ticks at tickRate, 2 x tickRate and so on up to duration. A tickRate of 0.5 and a
        // duration of 2 give 4 ticks.
        for (float timer = tickRate; timer <= duration && !isDead; timer += tickRate)
        {
            yield return new WaitForSeconds(tickRate);
            Impact(value, lastAttacker);
        }
    }

    #endregion
}
