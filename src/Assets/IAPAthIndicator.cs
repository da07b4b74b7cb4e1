/*
 * Moves a NavMeshAgent around a list of waypoints in a loop, placing it back at its spawn position
 * after the last one. WaitStart must be run as a coroutine to send the first destination and set
 * startFinish, and until then Update does nothing. After each new destination,
 * canCheckRemainingDistance is cleared and WaitUpdate sets it again 0.1 seconds later, so arrival
 * is only tested some time after a target changes. Coming within 0.2 units counts as arrival and
 * moves on to the next point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IAPAthIndicator : MonoBehaviour {

    [SerializeField]
    public float timerStartMove;

    private UnityEngine.NavMeshAgent agent;
    private bool canCheckRemainingDistance = false;
    [SerializeField]
    private List<Vector3> points = new List<Vector3>();
    [SerializeField]
    private Vector3 spawnerPos = new Vector3();
    public bool startFinish = false;
    [SerializeField]
    private int destPoint = 0;

    public List<Vector3> Points
    {
        get
        {
            return points;
        }

        set
        {
            points = value;
        }
    }

    public Vector3 SpawnerPos
    {
        get
        {
            return spawnerPos;
        }

        set
        {
            spawnerPos = value;
        }
    }

    // Use this for initialization
    void Start () {

        agent = GetComponent<UnityEngine.NavMeshAgent>();
        agent.enabled = true;
        // This overwrites any spawnerPos assigned earlier through the property with the object's
        // position at Start.
        spawnerPos = transform.position;

        agent.autoBraking = false;
	}

    /// <summary>
    /// timer is the delay in seconds before the first move. An empty points list leaves the agent
    /// idle but still sets startFinish.
    /// </summary>
    public IEnumerator WaitStart(float timer)
    {
        yield return new WaitForSeconds(timer);
        GotoNextPoint();
        startFinish = true;
    }

    void GotoNextPoint()
    {
       
        if (points.Count == 0)
        {
            return;
        }

        // Past the last waypoint, the agent is disabled so the position can be set directly, then
        // re-enabled 0.02 seconds later heading for points[0]. destPoint becomes 1 because index 0
        // is already the target.
        if (destPoint + 1 > points.Count)
        {
            agent.enabled = false;

            transform.position = spawnerPos;
			destPoint = 1;
            StartCoroutine(WaitAgentEnable(0.02f));
        }
        else if(agent.enabled)
        {
            this.agent.destination = points[destPoint];
            destPoint = destPoint + 1;
        }

        canCheckRemainingDistance = false;
        

    }

    IEnumerator WaitAgentEnable(float timer)
    {

        yield return new WaitForSeconds(timer);
        agent.enabled = true;
        this.agent.destination = points[0];
    }

    IEnumerator WaitUpdate(float timer)
    {
        yield return new WaitForSeconds(timer);
        canCheckRemainingDistance = true;
    }
 
	// Update is called once per frame
	void Update () {

        if(!canCheckRemainingDistance && startFinish == true)
        {
            StartCoroutine(WaitUpdate(0.1f));
        }

		// With three points the agent visits points[0], [1] and [2], is then placed at spawnerPos,
		// and heads for points[0] again.
		if (agent.enabled == true && agent.remainingDistance < 0.2f && canCheckRemainingDistance == true)
		{
			GotoNextPoint();
		}
	}
}
