/*
 * Shows the secondary attack cooldown for one or two players. The cooldown values are written
 * through the public properties, and Update turns them into a radial fill and a whole-second
 * countdown. Start sets each player's attack icon from the character they picked; in solo only
 * Player1's parts are used.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAttacks : MonoBehaviour
{
    public float CdAttack2P1
    {
        get { return cdAttack2P1; }
        set { cdAttack2P1 = value; }
    }

    public float CdAttack2P2
    {
        get { return cdAttack2P2; }
        set { cdAttack2P2 = value; }
    }

    public float CdAttack2MaxP1
    {
        get { return cdAttack2MaxP1; }
        set { cdAttack2MaxP1 = value; }
    }

    public float CdAttack2MaxP2
    {
        get { return cdAttack2MaxP2; }
        set { cdAttack2MaxP2 = value; }
    }

    [SerializeField]
    private Image cdAttackPlayer1;
    [SerializeField]
    private Text cdTextPlayer1;

    [SerializeField]
    private Image cdAttackPlayer2;
    [SerializeField]
    private Text cdTextPlayer2;

    /// <summary>
    /// The current remaining cooldown and its full length; fill is their ratio.
    /// </summary>
    private float cdAttack2P1;
    private float cdAttack2MaxP1;

    private float cdAttack2P2;
    private float cdAttack2MaxP2;

    [SerializeField]
    [Header("The ImagesAttack (Primary and Secondary)")]
    private Image[] imageAttack = new Image[2];

    //----------------------------------------------------
    // NAME : Start
    // DESCRIPTION : Unity func 
    // PARAMETERS : none
    //----------------------------------------------------
    void Start()
    {
        // Solo runs once, so only the first icon slot needs a sprite.
        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
        {
            // Column 0 of the sprite table gives the icon for the character in slot i.
            imageAttack[i].sprite = SpriteManager.Instance.SpritePlayerAttack[GameManager.Instance.CharacterPlayers[i], 0];
        }
    }

    //----------------------------------------------------
    // NAME : Update
    // DESCRIPTION : Unity func  
    // PARAMETERS : none
    //----------------------------------------------------
    void Update()
    {
        // E.g. 2.3 s left of 5 gives a fill of 0.46 and the text "3", since (int)2.3 + 1 rounds
        // up.
        cdAttackPlayer1.fillAmount = cdAttack2P1 / cdAttack2MaxP1;
        if (cdAttack2P1 <= 0)
        {
            // A single space hides the number once the cooldown is over.
            cdTextPlayer1.text = " ";
        }
        else
        {
            cdTextPlayer1.text = ((int)cdAttack2P1 + 1).ToString();
        }

        // Player2's widgets are left untouched in solo.
        if (!GameManager.Instance.IsSolo)
        {
            cdAttackPlayer2.fillAmount = cdAttack2P2 / cdAttack2MaxP2;
            if (cdAttack2P2 <= 0)
            {
                cdTextPlayer2.text = " ";
            }
            else
            {
                cdTextPlayer2.text = ((int)cdAttack2P2 + 1).ToString();
            }
        }
    }
}
