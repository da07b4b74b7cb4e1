/*
 * Keeps the child SelectButtons' playerControl matching GameManager.Instance.PlayerPause, looking
 * the component up again and resyncing on Start and on every frame.
 */
using UnityEngine;

public class UpdatePlayerPause : MonoBehaviour {

    private SelectButtons selectButtons;

    void Start ()
    {
        UpdateSelect();
        UpdatePlayer();
	}
	
	void Update ()
    {
        UpdateSelect();
        UpdatePlayer();
        
    }

    private void UpdateSelect()
    {
        selectButtons = GetComponentInChildren<SelectButtons>();
    }
    private void UpdatePlayer()
    {
        // If no child SelectButtons exists, nothing happens; a PlayerPause value other than
        // Player1 or Player2, such as MaxPlayer, leaves playerControl unchanged.
        if (selectButtons != null)
        {
            
            if (GameManager.Instance.PlayerPause == Player.Player1)
            {
                if (selectButtons.playerControl != Player.Player1)
                {
                    selectButtons.playerControl = Player.Player1;
                }
            }
            else if (GameManager.Instance.PlayerPause == Player.Player2)
            {
                if (selectButtons.playerControl != Player.Player2)
                {
                    selectButtons.playerControl = Player.Player2;
                }
            }
        }
    }
}
