/*
 * Drives a navmesh enemy toward the object tagged Nexus and applies the timed slow and stun
 * effects it receives through IEntiyState. Once its life drops below half while it is outside any
 * BossNoSpawn trigger, it halts and spawns its minions one per second through a chain of
 * coroutines. Ten seconds after the last minion it resumes its march. Update advances the slow and
 * stun timers through UpdateStatus before it checks whether to spawn.
 */
using UnityEngine;
using System.Collections;

public class Boss : MonoBehaviour, IEntiyState
{
    private NavMeshAgent agent;
    private bool hasAlreadyStopped;

    [SerializeField]
    private GameObject mobToSpawn;

    [SerializeField]
    private int numberOfIAToSpawn = 10;
    // Variables de temps pour les effets sur l'ennemi
    private float malusStunDuration;
    private float malusTimerStun;
    private float malusSlowDuration;
    private float malusTimerSlow;

    // Sauvegarder la vitesse de l'ennemi
    private float tmpSpeed;
    // Sauvegarder la vélocité de l'ennemi
    private Vector3 tmpVelocity;
    // Booleen pour savoir si je peut spawn
    private bool isCanSpawn = true;

    float IEntiyState.Speed
    {
        get { return agent.velocity.magnitude;}
    }

    /// <summary>
    /// Only the first slow saves the unslowed speed, so a second slow scales from the original
    /// speed rather than stacking. With a base of 6, value 0.5 gives 3; a second slow of 0.25 while
    /// the first runs gives 1.5, not 0.75. Each call restarts the timer with the new duration.
    /// </summary>
    void IEntiyState.SetSlow(float value, float duration)
    {
        if (malusSlowDuration == 0)
        {
            tmpSpeed = agent.speed;
        }
        malusSlowDuration = duration;
        malusTimerSlow = 0;
        agent.speed = tmpSpeed * value;
        GetComponent<EntityBasicStats>().IsSlowdown = true;
    }

    void IEntiyState.SetStun(float duration)
    {
        malusStunDuration = duration;
        malusTimerStun = 0;
        GetComponent<EntityBasicStats>().IsFreeze = true;
    }

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();


        if (GameObject.FindGameObjectWithTag("Nexus") != null)
        {
            agent.destination = GameObject.FindGameObjectWithTag("Nexus").transform.position;
        }
        else
        {
            agent.destination = this.transform.position;
        }
    }



    /// <summary>
    /// A stun is held by zeroing the agent velocity every frame until its timer passes the
    /// duration. A slow ends by restoring the saved speed once its timer exceeds its duration. A
    /// duration of zero means no effect is running.
    /// </summary>
    void UpdateStatus()
    {
        if (malusStunDuration != 0)
        {
            malusTimerStun += Time.deltaTime;
            if (malusTimerStun < malusStunDuration)
            {
                agent.velocity = Vector3.zero;
            }
            else
            {
                malusStunDuration = 0;
                GetComponent<EntityBasicStats>().IsFreeze = false;
            }
        }

        if (malusSlowDuration != 0)
        {
            malusTimerSlow += Time.deltaTime;
            if (malusTimerSlow > malusSlowDuration)
            {
                agent.speed = tmpSpeed;
                malusSlowDuration = 0;
                GetComponent<EntityBasicStats>().IsSlowdown = false;
            }
        }

    }

    // Lorsque je rentre dans la box de collider du Boss
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "BossNoSpawn")
        {
            isCanSpawn = false;
        }
    }

    // Lorsque je sort dans la box de collider du Boss
    private void OnTriggerExit (Collider other)
    {
        if (other.tag == "BossNoSpawn")
        {
            isCanSpawn = true;
        }
    }

    void Update ()
    {
        UpdateStatus();
        // hasAlreadyStopped makes the spawn wave happen at most once. If the boss drops below half
        // life inside a BossNoSpawn area, the wave waits until it leaves.
        if (!hasAlreadyStopped && GetComponent<EntityBasicStats>().Life < GetComponent<EntityBasicStats>().LifeMax / 2 && isCanSpawn)
        {
            agent.destination = this.transform.position;
            hasAlreadyStopped = true;
            StartCoroutine(WaitStart(numberOfIAToSpawn));  
        }
    }

    /// <summary>
    /// Each step waits one second, spawns one mob 14 units below and 4 units behind the boss, then
    /// starts the next step with the decremented count. A count of 10 gives 10 mobs over about 10
    /// seconds before RelauchAdvance runs.
    /// </summary>
    public IEnumerator WaitStart(float numberToSpawn)
    {
        yield return new WaitForSeconds(1);
        numberToSpawn--;
        Instantiate(mobToSpawn, transform.position + 14 * Vector3.down - transform.forward * 4, transform.rotation, Spawner.IAParent.transform);
        if (numberToSpawn > 0)
        {
            StartCoroutine(WaitStart(numberToSpawn));
        }
        else
        {
            StartCoroutine(RelauchAdvance());
        }
     }

    public IEnumerator RelauchAdvance()
    {
        // The boss stays parked on its own position for these 10 seconds. It re-targets the Nexus
        // only if one still exists, and otherwise stays where it stopped.
        yield return new WaitForSeconds(10);
        if (GameObject.FindGameObjectWithTag("Nexus") != null)
        {
            agent.destination = GameObject.FindGameObjectWithTag("Nexus").transform.position;
        }
    }
}
