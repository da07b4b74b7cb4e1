/*
 * Each frame, once the attached particle system has no live particles left, stops and clears it
 * and hands the object back to its pool.
 */
using UnityEngine;

public class DestructParticles : MonoBehaviour
{
    private ParticleSystem particleSys;
    // Use this for initialization
    void Start()
    {
        particleSys = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!particleSys.IsAlive())
        {
            particleSys.Stop();
            particleSys.Clear();
            // Objects without a PoolData component are left in place.
            if (gameObject.GetComponent<PoolData>() != null)
            {
                gameObject.GetComponent<PoolData>().GoBackToPool();
            }
        }
    }

}
