using UnityEngine;

public class ReInit : MonoBehaviour {

    bool isReinit;

	// Use this for initialization
	void Start ()
    {
        isReinit = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(!isReinit && GetComponent<ButtonActive>().isOpen)
        {
            for(int i = 0; i < 4; i++)
            {
                GameManager.Instance.TrapsPlayers[0, i] = TRAP.NONE;
                GameManager.Instance.TrapsPlayers[1, i] = TRAP.NONE;
            }
            isReinit = true;
        }
	}
}
