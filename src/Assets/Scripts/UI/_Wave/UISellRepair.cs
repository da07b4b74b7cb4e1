/*
 * Swaps the sell and repair button icons between keyboard and controller sprites, with index 0 of
 * each sprite list used for sell and 1 for repair. Slot 1 serves a second player and is set once
 * at start. Slot 0 is refreshed every frame from the cut input or from the controller flag kept by
 * UIStatsWave.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISellRepair : MonoBehaviour
{
    [SerializeField]
    private Image[] sellButton;
    [SerializeField]
    private Image[] repairButton;

    // Use this for initialization
    void Start()
    {
        // In two-player mode the second player's icons are fixed to controller sprites, since
        // nothing in Update touches slot 1.
        if (!GameManager.Instance.IsSolo)
        {
            sellButton[1].sprite = SpriteManager.Instance.SpriteController[0];
            repairButton[1].sprite = SpriteManager.Instance.SpriteController[1];
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(InputManager.Instance.GetCutInput())
        {
            sellButton[0].sprite = SpriteManager.Instance.SpriteKeyBoard[0];
            repairButton[0].sprite = SpriteManager.Instance.SpriteKeyBoard[1];

        }
        else
        {
            // Reads the flag from the UIStatsWave found under the object tagged "UI", looked up
            // anew each frame.
            sellButton[0].sprite = !GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UIStatsWave>().IsControllerUsed ? SpriteManager.Instance.SpriteKeyBoard[0] : SpriteManager.Instance.SpriteController[0];
            repairButton[0].sprite = !GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UIStatsWave>().IsControllerUsed ? SpriteManager.Instance.SpriteKeyBoard[1] : SpriteManager.Instance.SpriteController[1];
        }
    }
}
