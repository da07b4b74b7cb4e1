/*
 * Caches the model's Animator at start and lets other code clear its LoadingFire animator flag.
 */
using UnityEngine;

public class AssaultAnim : MonoBehaviour
{
    private Animator anim;
	
	void Start ()
    {
		if(GetComponent<Animator>())
        {
            anim = GetComponent<Animator>();
        }
        else
        {
            Debug.LogError("Manque un composant animator au model du personnage !");
        }
	}

    public void EndLoadingFire()
    {
        anim.SetBool("LoadingFire", false);
    }
}
