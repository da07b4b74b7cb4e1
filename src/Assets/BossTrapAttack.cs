/*
 * Damages traps on contact: any collider entering this trigger that carries a DestroyableTrap
 * loses 30000 from its Life.
 */
using UnityEngine;

public class BossTrapAttack : MonoBehaviour {

    void OnTriggerEnter(Collider collider)
    {
        if (collider.GetComponent<DestroyableTrap>() != null && collider.GetComponent<DestroyableTrap>() != null)
        {
            collider.GetComponent<DestroyableTrap>().Life = collider.GetComponent<DestroyableTrap>().Life - 30000;
        }
    }
}
