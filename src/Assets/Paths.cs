/*
 * Holds an ordered list of waypoint transforms. At Start it records their world positions in
 * PointsPos and the length of each consecutive segment in Distance. These values are snapshots and
 * do not follow later movement of the transforms.
 */
using UnityEngine;
using System.Collections.Generic;

public class Paths : MonoBehaviour {
    [SerializeField]
    private List<Transform> points;
    private float[] distance;
    private List<Vector3> pointsPos = new List<Vector3>();
    public List<Transform> Points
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

    public float[] Distance
    {
        get
        {
            return distance;
        }

        set
        {
            distance = value;
        }
    }

    public List<Vector3> PointsPos
    {
        get
        {
            return pointsPos;
        }

        set
        {
            pointsPos = value;
        }
    }

    // Use this for initialization
    void Start ()
    {
 
        // There is one distance per adjacent pair, so 4 points give 3 segments and distance[i]
        // spans points[i] to points[i+1]. An empty list makes the size -1, which throws.
        distance = new float[points.Count - 1];

        for (int i = 0; i < points.Count;i++)
        {
            PointsPos.Add(points[i].position);
        }

        for(int i = 0; i < distance.Length;i++)
        {
            distance[i] = Vector3.Distance(points[i].transform.position, points[i+1].transform.position) ;
        }
	}
	
	// Update is called once per frame
	void Update () {
	}
}
