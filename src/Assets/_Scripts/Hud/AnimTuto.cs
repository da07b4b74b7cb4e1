/*
 * Drives a tutorial window. When toOpen is set, it widens the RectTransform to 800 at valueSpeed
 * per unscaled second, then shows the inner object and sets isFinish. Without toOpen, it shows
 * that object at once. CloseWindow hides the object and shrinks the width at 1.5 times the speed
 * until it reaches 250, then deactivates the window.
 */
using UnityEngine;

public class AnimTuto : MonoBehaviour {

    private float valueMax = 800;
    private float valueMin = 250;

    public float valueSpeed = 450;

    private bool isOpen = false;
    public bool toClose;
    private bool isClosed = false;
    [SerializeField]
    private bool toOpen = false;

    [SerializeField]
    private GameObject go;
    public bool isFinish = false;

	// Update is called once per frame
	void Update () 
    {
        if(!toClose)
        {
            if (toOpen)
            {
                if(!isOpen)
                {
                    if (GetComponent<RectTransform>().sizeDelta.x < valueMax)
                    {
                        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x + valueSpeed * Time.unscaledDeltaTime, GetComponent<RectTransform>().sizeDelta.y);
                    }
                    else
                    {
                        // Clamps the width to exactly valueMax, because the last growth step
                        // usually passes 800.
                        GetComponent<RectTransform>().sizeDelta = new Vector2(valueMax, GetComponent<RectTransform>().sizeDelta.y);
                        isOpen = true;
                    }
                }

                if(isOpen && !go.active)
                {
                    go.SetActive(true);
                    isFinish = true;
                }
            }
            else
            {
                go.SetActive(true);
                isFinish = true;
            }
        }

        if(toClose)
        {
            if (GetComponent<RectTransform>().sizeDelta.x > valueMin)
            {
                // At the default speed of 450, closing runs at 675 per second, so shrinking from
                // 800 to 250 takes about 0.8 s.
                GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x - valueSpeed * 1.5f * Time.unscaledDeltaTime, GetComponent<RectTransform>().sizeDelta.y);
            }
            else
            {
                isClosed = true;
            }
        }

        if(isClosed)
        {
            gameObject.SetActive(false);
        }
	}

    public void CloseWindow()
    {
        go.SetActive(false);
        toClose = true;
        isFinish = false;
    }
}
