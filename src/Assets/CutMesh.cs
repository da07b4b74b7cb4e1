/*
 * Runs a timed explode-and-reset cycle over every FractalExplosion piece under this object.
 * MeshExplosion makes each piece physical and visible and pushes it outward. Update then advances
 * a timer, and ScaleBlend shrinks all pieces from full size to zero over the chosen duration. When
 * the duration has elapsed, RebuildMesh freezes, hides and rescales each piece and returns it to
 * its recorded local pose, ready for the next explosion.
 */
using UnityEngine;

public class CutMesh : MonoBehaviour {

    private FractalExplosion[] fes;
    private float timer;
    private float updatetimer;

	// Use this for initialization
	void Start () {
        // get l'ensemble des pièces (fractal explosion)
        fes = GetComponentsInChildren<FractalExplosion>();
        // désactiver le mode trigger des collider
        for (int i = 0; i < fes.Length; i++)
        {
            fes[i].GetComponent<Collider>().isTrigger = false;
        } 
	}

    
    public void MeshExplosion()
    {
        // An explosion can be triggered before Unity has run Start, so the pieces are gathered on
        // demand here.
        if (fes == null)
        {
            Start();
        }
        
        // appliquer une force sur chaque pièce pour créer l'effet d'explosion
        for (int i = 0; i < fes.Length; i++)
        {  
            fes[i].GetComponent<Rigidbody>().isKinematic = false;
            fes[i].GetComponent<MeshRenderer>().enabled = true;
            fes[i].Explosion();
            updatetimer = 0;
            timer = 1;
        }
    } 

    /// <summary>
    /// Works like the parameterless overload, but the shrink-and-rebuild lasts the given number of
    /// seconds instead of 1. A value of 0 or less means Update never shrinks or rebuilds the
    /// pieces.
    /// </summary>
    public void MeshExplosion(float timer)
    {
        if (fes == null)
        {
            Start();
        }

        // appliquer une force sur chaque pièce pour créer l'effet d'explosion
        for (int i = 0; i < fes.Length; i++)
        {
            fes[i].GetComponent<Rigidbody>().isKinematic = false;
            fes[i].GetComponent<MeshRenderer>().enabled = true;
            fes[i].Explosion();
            updatetimer = 0;
            this.timer = timer;
        }
    }

    /// <summary>
    /// Turning kinematic back on and zeroing velocity stops the physics motion before GoToLastState
    /// snaps each piece back to the local position and rotation it recorded at Start.
    /// </summary>
    private void RebuildMesh()
    {
        for (int i = 0; i < fes.Length; i++)
        {
            fes[i].GetComponent<Rigidbody>().isKinematic = true;
            fes[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
            fes[i].GetComponent<MeshRenderer>().enabled = false;
            fes[i].transform.localScale = Vector3.one;
            fes[i].GoToLastState();

        }
    }

    private void ScaleBlend()
    {
        // For example, timer 2 and updatetimer 0.5 give 25, then 75, then a uniform scale of 0.75.
        // Once updatetimer passes timer the value would go negative, so it is clamped at 0.
        var blend = updatetimer*100 / timer;

        // de 0% (100% scale) à 100% (0% scale)
        blend = 100f - blend;
        blend = blend / 100f;
        
        if (blend < 0)
            blend = 0;
        for (int i = 0; i < fes.Length; i++)
        {
            fes[i].transform.localScale = new Vector3(blend, blend, blend);
        }        
    }

	// Update is called once per frame
	void Update () {

        
	 // timer also serves as the active flag: a positive value means a cycle is running, and
	 // resetting it to 0 after the rebuild stops this block until the next explosion.
	 if(timer > 0) {
         updatetimer += Time.deltaTime;
         ScaleBlend();
            if(updatetimer >= timer){
                RebuildMesh();
                timer = 0;
             }
        
     }

	}
}
