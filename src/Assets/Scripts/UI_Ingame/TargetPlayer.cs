/*
 * Each frame moves this UI element to the screen position of the chosen player's target, as seen
 * by that player's camera.
 */
using UnityEngine;

public class TargetPlayer : MonoBehaviour
{
    [SerializeField]
    private Player player;

    //----------------------------------------------------
    // NAME : Update()
    // DESCRIPTION : func Unity, update
    // PARAMETERS : none
    //----------------------------------------------------
    void Update()
    {
        // Any value other than Player2 uses Player1's camera; the camera is found by name on every
        // call.
        if (player == Player.Player2)
        {
            transform.position = GameObject.Find("CamPlayer2").GetComponent<Camera>().WorldToScreenPoint(GameManager.Instance.GetTargetPos(Player.Player2));
        }
        else
        {
            transform.position = GameObject.Find("CamPlayer1").GetComponent<Camera>().WorldToScreenPoint(GameManager.Instance.GetTargetPos(Player.Player1));
        }
    }
}
