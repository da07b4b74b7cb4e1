using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[ExecuteInEditMode]
public class FractalExplosion : MonoBehaviour{

	// Position et direction initiale
	[HideInInspector][SerializeField] public Quaternion rot = Quaternion.identity;
	[HideInInspector][SerializeField] public Vector3 forward = Vector3.zero;
	
	// Force de l'explosion
	[SerializeField] float explosionForce = 1f;

    private Vector3 lastPos = Vector3.zero;
    private Quaternion lastRot = Quaternion.identity;

	// Use this for initialization
	void Start () 
	{
        lastPos = transform.localPosition;
        lastRot = transform.localRotation;
	}

	// Explosion
	public void Explosion()
	{
		// si la direction principale est indéfinie la mettre en avant
		if (forward == Vector3.zero)
			forward = transform.forward;
		
		GetComponent<Rigidbody> ().AddForce (forward * explosionForce);
	}

	// Utilisé par le sub-prefabs pour apparaître toujours de la même façon
	public void Rotate(Quaternion rotation)
	{
        transform.rotation = rotation;
	}

    public void GoToLastState()
    {
        transform.localPosition = lastPos;
        transform.localRotation = lastRot;
    }

}
