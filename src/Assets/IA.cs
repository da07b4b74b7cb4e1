/*
 * Enemy controller driven by a NavMeshAgent and a phase state machine. Start picks the nexus for
 * its type and heads for the nearest waypoint; from there the agent follows that waypoint's parent
 * path point by point and then goes to the nexus. Ground types can divert to a player within 10
 * units, and a partial path or, for obstacle attackers, touching a trap diverts the agent to a
 * destroyable trap; trigger callbacks advance attacks, and ResumePath sends the agent back toward
 * the nexus. Slow and stun arrive through IEntiyState and expire in UpdateStatus at the start of
 * every Update.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UnityEngine.NavMeshAgent), typeof(EntityBasicStats))]
public class IA : MonoBehaviour,IEntiyState
{
    private Vector3 NextPathPosition;
    /// <summary>
    /// Shared by player and obstacle attacks; a hit lands each time it exceeds coolDownAttack, then
    /// it restarts at zero.
    /// </summary>
    [SerializeField] float timerAttack;
    private GameObject ParticleAttack;
    [SerializeField] GameObject CurrentDirection;
    [SerializeField] GameObject Nexus;
    [SerializeField] int destPoint;
    private UnityEngine.NavMeshAgent agent;
    [SerializeField] TYPE type;
    [SerializeField] PHASE phase;
    private GameObject[] Player;
    [SerializeField] GameObject PlayerTarget;
    float malusStunDuration;
    float malusTimerStun;
    /// <summary>
    /// A duration of zero means no slow is active; tmpSpeed holds the speed from before slowing.
    /// </summary>
    float malusSlowDuration;
    float malusTimerSlow;
    float tmpSpeed;
    Vector3 tmpVelocity;
    private bool isAttackPlayer;
    private bool enlair = false;
    [SerializeField] GameObject obstacleTarget;
    [SerializeField] private float coolDownAttack = 1;
    [SerializeField] private int goldValue = 25;

    [SerializeField] int damageValue = 10;

    [SerializeField] int damageValueStructure = 10;

    List<GameObject> pathList = new List<GameObject>();
    /// <summary>
    /// Reports the agent's actual velocity magnitude, so it reads zero while the agent is stopped,
    /// whatever agent.speed is.
    /// </summary>
    float IEntiyState.Speed
    {
        get
        {
            return agent.velocity.magnitude;
        }
    }

    void IEntiyState.SetSlow(float value, float duration)
    {
        // Base speed is saved only when no slow is active, so a new slow replaces rather than
        // compounds: speed 4 with a slow of 0.5 gives 2, and a second slow of 0.25 during it gives
        // 1, not 0.5, and restarts the timer.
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

    

    public int GoldValue
    {
        get
        {
            return goldValue;
        }

        set
        {
            goldValue = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        agent = GetComponent<UnityEngine.NavMeshAgent>();

        // GoToNearPath below overwrites this at once with ReachPathToNexus.
        phase = PHASE.GoToNexus;

        foreach (var item in GameObject.FindGameObjectsWithTag("IAPaths"))
        {
            pathList.Add(item);
        }

        // Flying enemies aim at a separate object named NexusFly; this choice is made only here.
        if (type == TYPE.Flying)
        {
            Nexus = GameObject.Find("NexusFly");
        }
        else
        {
            Nexus = GameObject.FindGameObjectWithTag("Nexus");
        }

        GoToNearPath();

        Player = GameObject.FindGameObjectsWithTag("Player");
        ParticleAttack = transform.Find("HitOnPlayer").gameObject;
        ParticleAttack.SetActive(false);
        PlayerTarget = null;

        // Boosted waves raise speed by 20% and life and max life by 10%; for example, speed 3.5
        // becomes 4.2 and life 100 becomes 110.
        if (WaveManager.Instance.Power == true)
        {
            agent.speed = agent.speed * 1.2f;
            GetComponent<EntityBasicStats>().LifeMax *= 1.1f;
            GetComponent<EntityBasicStats>().Life *= 1.1f;


        }
    }

    private void GoToNearPath()
    {

        phase = PHASE.ReachPathToNexus;

        // Sorts the list in place by distance from this enemy, so index 0 is the closest waypoint;
        // at least one IAPaths object must exist. destPoint takes that waypoint's index so
        // GotoNextPoint can continue along its parent path.
        pathList.Sort(delegate (GameObject c1, GameObject c2) { return Vector3.Distance(transform.position, c1.transform.position).CompareTo(Vector3.Distance(transform.position, c2.transform.position)); });

        agent.destination = pathList[0].transform.position;
        CurrentDirection = pathList[0];
        destPoint = CurrentDirection.GetComponent<WaypointPath>().index;
    }

    void GotoNextPoint()
    {

        // With 5 points and destPoint 4, 5 is not below 5, so the agent heads for the nexus
        // instead; if Nexus is null at that point, nothing changes.
        if (destPoint + 1 < CurrentDirection.transform.parent.GetComponent<Paths>().Points.Count)
        {
            destPoint = destPoint + 1;

            CurrentDirection = CurrentDirection.transform.parent.GetComponent<Paths>().Points[destPoint].gameObject;

            agent.destination = CurrentDirection.transform.position;
        }
        else if (Nexus != null)
        {
            CurrentDirection = Nexus;
            agent.destination = CurrentDirection.transform.position;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Contact with the chosen player enables hits in Update; touching the targeted trap while
        // approaching it starts the attack on it.
        switch (phase)
        {
            case PHASE.GoToNexus:
                break;
            case PHASE.AttackPlayer:
                if (collider.gameObject == PlayerTarget)
                {
                    isAttackPlayer = true;
                }
                break;
            case PHASE.ReachPathToNexus:
                break;
            case PHASE.ReachObstacle:
                if (collider.gameObject == obstacleTarget)
                {
                    phase = PHASE.AttackObstacle;
                }
                break;
            case PHASE.AttackObstacle:
                break;
            default:
                break;
        }
        // Only BasicAttackObstacle enemies divert to a destroyable trap they touch, and only when
        // they hold no obstacle and are not chasing a player. This check runs after the switch, so
        // the phase it sets is acted on by later trigger events.
        if (type == TYPE.BasicAttackObstacle && collider.gameObject.layer == LayerMask.NameToLayer("Trap") && collider.GetComponent<DestroyableTrap>() != null && obstacleTarget == null && phase != PHASE.AttackPlayer)
        {
            agent.destination = collider.gameObject.transform.position;
            obstacleTarget = collider.gameObject;
            phase = PHASE.ReachObstacle;
        }
    }

    void OnTriggerStay(Collider collider)
    {
        // A player already in contact when it becomes the target is hit too
        if (phase == PHASE.AttackPlayer && collider.gameObject == PlayerTarget)
        {
            isAttackPlayer = true;
        }
    }

    void ResumePath()
    {
        // Clears every target and heads straight for the nexus rather than back to the path; Nexus
        // must be set here.
        PlayerTarget = null;
        isAttackPlayer = false;
        obstacleTarget = null;
        agent.destination = Nexus.transform.position;
        phase = PHASE.GoToNexus;
    }

    void OnTriggerExit(Collider collider)
    {

        // Losing contact only stops hits; the enemy stays in AttackPlayer and keeps chasing.
        switch (phase)
        {
            case PHASE.GoToNexus:
                break;
            case PHASE.AttackPlayer:
                if (collider.gameObject == PlayerTarget)
                {
                    isAttackPlayer = false;
                }
                break;
            case PHASE.ReachPathToNexus:
                break;
            case PHASE.ReachObstacle:
                break;
            case PHASE.AttackObstacle:
                break;
            default:
                break;
        }
    }

    void UpdateStatus()
    {
        // While the stun timer is below its duration, the agent's velocity is zeroed every frame;
        // a 2 second stun at 0.02 s per frame lasts about 100 frames. Expiry clears the duration
        // and the freeze flag.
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

    private void SearchPlayer()
    {
        // Flying and Quick enemies never chase players. Only the first two tagged players are
        // checked, and because PlayerTarget is set on the first match, the earlier one in the
        // array wins when both qualify.
        if (type != TYPE.Flying && type != TYPE.Quick)
        {
            for (int i = 0; i < Player.Length; i++)
            {
                if (i < 2)
                {
                    if (Vector3.Distance(transform.position, Player[i].transform.position) < 10 && PlayerTarget == null && !Player[i].GetComponent<EntityBasicStats>().IsDead && !Player[i].GetComponent<EntityBasicStats>().IsImmortal)
                    {
                        PlayerTarget = Player[i];
                        phase = PHASE.AttackPlayer;
                        agent.destination = PlayerTarget.transform.position;
                    }
                }
                else
                    break;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        UpdateStatus();
        //L'IA a atteint un mur et le ray cast prend le premier obstacle que l'on a sur le chemain
        if (agent.pathStatus == UnityEngine.NavMeshPathStatus.PathPartial && phase != PHASE.ReachObstacle && phase != PHASE.AttackObstacle)
        {
            // A partial path means the destination can't be fully reached. The hits are sorted by
            // distance so that the closest destroyable trap toward the current waypoint is chosen;
            // if none is found and no obstacle was set, the ReachObstacle case below calls
            // ResumePath in the same frame.
            phase = PHASE.ReachObstacle;
            Vector3 origin = transform.position;
            if (CurrentDirection != null)
            {
                RaycastHit[] hits = Physics.RaycastAll(origin, (CurrentDirection.transform.position - transform.position).normalized);
                System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].transform.gameObject.layer == LayerMask.NameToLayer("Trap") && hits[i].transform.gameObject.GetComponent<DestroyableTrap>() != null)
                    {
                        obstacleTarget = hits[i].transform.gameObject;
                        agent.destination = hits[i].transform.position;
                        break;
                    }
                }
            }
        }

        switch (phase)
        {
            case PHASE.GoToNexus:
                // Within 0.7 units a waypoint counts as reached; once CurrentDirection is the
                // nexus, no more advancing happens.
                if (agent.remainingDistance < 0.7f && CurrentDirection != Nexus)
                {
                    GotoNextPoint();
                }
                SearchPlayer();
                break;
            case PHASE.AttackPlayer:
                // The chase continues only within 10 units. Hits need trigger contact and a living
                // target, and the timer advances only during contact, so cooldown 1 and damage 10
                // give about 10 damage per second of contact.
                if (PlayerTarget != null && Vector3.Distance(transform.position, PlayerTarget.transform.position) < 10)
                {
                    agent.destination = PlayerTarget.transform.position;
                    if (isAttackPlayer && !PlayerTarget.GetComponent<EntityBasicStats>().IsDead)
                    {
                        timerAttack += Time.deltaTime;
                        if (timerAttack > coolDownAttack)
                        {
                            timerAttack = 0;
                            if (PlayerTarget.GetComponent<EntityBasicStats>() != null)
                            {
                                ParticleAttack.SetActive(true);
                                PlayerTarget.GetComponent<EntityBasicStats>().AddLifeImpact(-damageValue);
                            }
                        }
                    }
                    else if (PlayerTarget.GetComponent<EntityBasicStats>().IsDead)
                    {
                        ResumePath();
                    }
                }
                else
                {
                    ResumePath();
                }
                break;
            case PHASE.ReachPathToNexus:
                // Once the nearest waypoint is reached, the enemy switches to GoToNexus and moves
                // on to the next point of that path.
                if (agent.remainingDistance < 0.7f)
                {
                    phase = PHASE.GoToNexus;
                    GotoNextPoint();
                }
                SearchPlayer();
                break;
            case PHASE.ReachObstacle:
                // A destroyed trap compares equal to null in Unity, so this also ends an approach
                // whose target is gone.
                if (obstacleTarget == null)
                {
                    ResumePath();
                }
                break;
            case PHASE.AttackObstacle:
                if (obstacleTarget == null)
                {
                    ResumePath();
                }
                else
                {
                    agent.destination = obstacleTarget.transform.position;
                    timerAttack += Time.deltaTime;
                    if (timerAttack > coolDownAttack)
                    {
                        timerAttack = 0;
                        // Damage goes to the trap's own DestroyableTrap or, if it has none, to one
                        // found on its parent or the parent's children.
                        if (obstacleTarget.GetComponent<DestroyableTrap>() != null)
                        {
                            ParticleAttack.SetActive(true);
                            obstacleTarget.GetComponent<DestroyableTrap>().Life -= damageValueStructure;
                        }
                        else if (obstacleTarget.transform.parent.GetComponentInChildren<DestroyableTrap>() != null)
                        {
                            ParticleAttack.SetActive(true);
                            obstacleTarget.transform.parent.GetComponentInChildren<DestroyableTrap>().Life -= damageValueStructure;
                        }
                    }
                }
                break;
            default:
                break;
        }
    }



    public bool Enlair
    {
        get
        {
            return enlair;
        }

        set
        {
            enlair = value;
        }
    }

    /// <summary>
    /// Changing the type after Start affects player chasing and trap diversion, but not the nexus
    /// already chosen.
    /// </summary>
    internal TYPE Type
    {
        get
        {
            return type;
        }

        set
        {
            type = value;
        }
    }
}
