using System.Collections;
using UnityEngine;

// Rocket trail: detached when the rocket explodes, put back on it after a delay
public class ParentData : MonoBehaviour
{
    private Vector3 localPosition;
    private Quaternion localRotation;

    void Awake()
    {
        localPosition = transform.localPosition;
        localRotation = transform.localRotation;
    }

    public void SetParent(Transform _parent, float _delay)
    {
        StartCoroutine(ReParent(_parent, _delay));
    }

    private IEnumerator ReParent(Transform _parent, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        transform.SetParent(_parent);
        transform.localPosition = localPosition;
        transform.localRotation = localRotation;
    }
}
