/*
 * Leaves the title page once any key is held, marking IsPlayed in both cases.
 */
using UnityEngine;

public class PressAnyKey : MonoBehaviour {

    private MenuControllerV2 menu;

	// Use this for initialization
	void Start ()
    {
        menu = GetComponentInParent<MenuControllerV2>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		// Input.anyKey stays true while a key is held, so SetNextPage repeats every frame of the
		// hold.
		if(Input.anyKey)
        {
            // First-time players go to "ChooseTuto"; everyone else goes to "MainMenu".
            if(GameManager.Instance.FirstTime)
            {
                menu.SetNextPage("ChooseTuto");
                GameManager.Instance.IsPlayed = true;
            }
            else
            {
                menu.SetNextPage("MainMenu");
                GameManager.Instance.IsPlayed = true;
            }
        }
	}
}
