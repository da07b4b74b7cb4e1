/*
 * Pins this element to the left or right edge of the parent tutorial window, 45 units inside the
 * edge, while the window is still animating. Once the window reports isFinish, it fixes the
 * element at ±350.
 */
using UnityEngine;

public class AnimTuto2 : MonoBehaviour {

    [SerializeField]
    private bool isRight;

    [SerializeField]
    private RectTransform rt;
	
	// Update is called once per frame
	void Update () 
    {
        if (!GetComponentInParent<AnimTuto>().isFinish)
        {
            if(isRight)
            {
                // For a width of 800 this gives 355, close to the fixed 350 used afterwards.
                transform.localPosition = new Vector3((rt.sizeDelta.x / 2) - 45, transform.localPosition.y, transform.localPosition.z);
            }
            else if(!isRight)
            {
                transform.localPosition = new Vector3((-rt.sizeDelta.x / 2) + 45, transform.localPosition.y, transform.localPosition.z);
            }
        }
        else
        {
            if (isRight)
            {
                transform.localPosition = new Vector3(350, transform.localPosition.y, transform.localPosition.z);
            }
            else if (!isRight)
            {
                transform.localPosition = new Vector3(-350, transform.localPosition.y, transform.localPosition.z);
            }
        }
	}
}
