/*
 * Destroys its own game object when its trigger touches an Enemy-tagged collider.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            Destroy(transform.gameObject);
        }
    }
}
