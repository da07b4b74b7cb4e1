/*
 * Makes a button blink by flipping its interactable state every half second of unscaled time, so
 * it keeps blinking even when Time.timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimButton : MonoBehaviour {

    private float timer;
    private float valueBlind;
    private Button b;

	// Use this for initialization
	void Start () 
    {
        b = GetComponent<Button>();
        timer = 0;
        valueBlind = 0.5f;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(timer < valueBlind)
        {
            timer += 1 * Time.unscaledDeltaTime;
        }
        else
        {
            b.interactable = !b.interactable;
            timer = 0;
        }
	}
}
