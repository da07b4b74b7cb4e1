/*
 * Slides a HUD panel in while the wave UI reports a break between waves, and back out while a wave
 * runs, at 500 units per second. In solo mode it moves along x between -1200 and -790; otherwise
 * it moves along y between -715 and -250. While sliding in, it asks the parent MobTofight to
 * refresh its tabs each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimMobToFight : MonoBehaviour {

    [SerializeField]
    private UINumberWave unw;
    private float posOut;
    private float posIn;
    private float speedAnim = 500;

	// Use this for initialization
	void Start () 
    {
        // The limits are picked once at start, while Update checks the mode again every frame to
        // choose the axis.
        if(GameManager.Instance.IsSolo)
        {
            posOut = -1200;
            posIn = -790;
        }
        else if(!GameManager.Instance.IsSolo)
        {
            posOut = -715;
            posIn = -250;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(GameManager.Instance.IsSolo)
        {
            if (unw.IsBetweenWaves)
            {
                if (transform.localPosition.x < posIn)
                {
                    // This uses scaled deltaTime, so the slide stops while time is frozen. The
                    // last step can pass posIn by up to one frame's movement, for example about
                    // 8.3 units at 60 fps.
                    transform.localPosition = new Vector3(transform.localPosition.x + speedAnim * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
                    GetComponentInParent<MobTofight>().UpdateAllTabs();
                }
            }

            if (!unw.IsBetweenWaves)
            {
                if (transform.localPosition.x > posOut)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x - speedAnim * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
                }
            }
        }
        else if (!GameManager.Instance.IsSolo)
        {
            if (unw.IsBetweenWaves)
            {
                if (transform.localPosition.y <  posIn)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + speedAnim * Time.deltaTime, transform.localPosition.z);
                    GetComponentInParent<MobTofight>().UpdateAllTabs();
                }
            }

            if (!unw.IsBetweenWaves)
            {
                if (transform.localPosition.y > posOut)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - speedAnim * Time.deltaTime, transform.localPosition.z);
                }
            }
        }
	}
}
