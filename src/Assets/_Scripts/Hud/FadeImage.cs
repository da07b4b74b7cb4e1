/*
 * Fades an Image in on unscaled time. Alpha starts at 0 and rises by valueAlpha per second until
 * it reaches alphaMax, where it is clamped.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeImage : MonoBehaviour {

    [SerializeField]
    private float alphaMax;

    [SerializeField]
    private float valueAlpha;

 	// Use this for initialization
	void Start () 
    {
        GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, 0);
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (GetComponent<Image>().color.a < alphaMax)
        {
            GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, GetComponent<Image>().color.a + (valueAlpha * Time.unscaledDeltaTime));
        }
        else
        {
            // With alphaMax 0.8 and valueAlpha 2 at 60 fps, alpha rises about 0.033 per frame and
            // reaches the cap in 24 frames.
            GetComponent<Image>().color = new Color(GetComponent<Image>().color.r, GetComponent<Image>().color.g, GetComponent<Image>().color.b, alphaMax);
        }
	}
}
