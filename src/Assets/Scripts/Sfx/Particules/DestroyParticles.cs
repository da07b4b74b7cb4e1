using UnityEngine;

public class DestroyParticles : MonoBehaviour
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
        // Deactivates rather than destroys once no particle is left, so the object can be reused.
        if (!particleSys.IsAlive())
        {
            particleSys.Stop();
            particleSys.Clear();
            gameObject.SetActive(false);
        }
    }
}
