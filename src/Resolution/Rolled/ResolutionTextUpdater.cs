using UnityEngine;
using UnityEngine.UI;

public class ResolutionTextUpdater : MonoBehaviour {

    Text resol;

	// Start is called before the first frame update
	void Start ()
    {
        resol = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        resol.text = "" +  Screen.width + "x" + Screen.height;
	}
}
