/*
 * Shows this UI image only while the PlayerController reports trap placement mode, and moves the
 * image back and forth between tr_bas and tr_haut. Each leg lerps as t grows by deltaTime times
 * speed, and the two phase flags switch legs when t reaches 1. The movement keeps running while
 * the image is hidden.
 */
using UnityEngine;

public class flecheTutoAnim : MonoBehaviour {

    [Header("Pos animation")]
    [SerializeField]
    private Transform tr_bas;
    [SerializeField]
    private Transform tr_haut;

    [Header("Anim")]
    [SerializeField]
    private float speed = 2f;

    private bool phaseDescente;
    private bool phaseMontee;
    private float t ;

    private PlayerController pc;

    void Start ()
    {
        phaseMontee = true;
        phaseDescente = false;
    }

    void Awake()
    {
        pc = FindObjectOfType<PlayerController>();
    }

	void Update ()
    {
        if (pc.GetModePlacementTrap == false)
        {
            GetComponent<UnityEngine.UI.Image>().enabled = false;
        }
        else
        {
            GetComponent<UnityEngine.UI.Image>().enabled = true;
        }
        t += Time.deltaTime * speed;
        if (phaseMontee)
        {
            if (t < 1)
            {
                transform.position = Vector3.Lerp(tr_bas.position, tr_haut.position, t);
            }
            else
            {
                // Resetting t skips movement for this frame; with speed 2, each leg lasts about
                // 0.5 seconds.
                t = 0;
                phaseMontee = false;
                phaseDescente = true;
            }

        }
        else if (phaseDescente)
        {
            if (t < 1)
            {
                transform.position = Vector3.Lerp(tr_haut.position, tr_bas.position, t);
            }
            else
            {
                t = 0;
                phaseDescente = false;
                phaseMontee = true;
            }
        }
	}
}
