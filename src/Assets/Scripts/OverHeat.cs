/*
 * Draws one player's weapon heat gauge and overheat warning. Start picks the
 * ArtilleurAttackController whose Player matches this component's player and hides every gauge
 * image. Each frame Update shows a share of the images proportional to Heat / HeatMax. While
 * Overheat is true it pulses the alpha of all images between 0 and 1 and shows a blinking warning
 * text; otherwise it restores full alpha and hides the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverHeat : MonoBehaviour
{
    /// <summary>
    /// Chosen in Start and read every frame in Update, so a matching controller must exist when the
    /// scene starts.
    /// </summary>
    private ArtilleurAttackController aac;
    [SerializeField]
    private Player player;
    [SerializeField]
    private Image[] surchauffeImages = new Image[15];
    [SerializeField]
    private Image background;
    [SerializeField]
    private Text textWarning;

    /// <summary>
    /// Current pulse direction, shared by Update and UpdateBlinking.
    /// </summary>
    private bool isAlphaGoingUp;
    /// <summary>
    /// Scratch alpha for the pulse, also read by UpdateBlinking.
    /// </summary>
    private float tempAlpha;

    //----------------------------------------------------
    // NAME : Start()
    // DESCRIPTION : Unity func Start, define some value
    // PARAMETERS : none
    //----------------------------------------------------
    void Start()
    {

        // When several controllers match, the last one found is kept.
        if (player == Player.Player1)
        {
            foreach(ArtilleurAttackController _aac in FindObjectsOfType<ArtilleurAttackController>())
            {
                if (_aac.Player == Player.Player1)
                {
                    aac = _aac;
                }
            }
        }

        if (player == Player.Player2)
        {
            foreach (ArtilleurAttackController _aac in FindObjectsOfType<ArtilleurAttackController>())
            {
                if (_aac.Player == Player.Player2)
                {
                    aac = _aac;
                }
            }
        }

        // The gauge starts empty; every entry must be assigned or this throws.
        for (int i = 0 ; i < surchauffeImages.Length; i++)
        {
            surchauffeImages[i].gameObject.SetActive(false);
        }
    }

    //----------------------------------------------------
    // NAME : Update()
    // DESCRIPTION : Unity func Update, tick update every frame
    // PARAMETERS : none
    //----------------------------------------------------
    void Update()
    {
        // Set every frame so the warning follows the current language.
        textWarning.text = LanguageSO.GetText("UI_Overheat");

        // At zero heat this block is skipped, so the segments keep whatever state the last frame
        // left.
        if (aac.Heat != 0)
        {
            // The segment count truncates: with Heat / HeatMax = 0.4 and 15 images, (int)6.0
            // lights indexes 0 to 5 and the next loop turns off 6 to 14.
            for (int i = 0; i < (int)((aac.Heat / aac.HeatMax) * surchauffeImages.Length); i++)
            {
                surchauffeImages[i].gameObject.SetActive(true);
            }
            for (int i = (int)((aac.Heat / aac.HeatMax) * surchauffeImages.Length); i < surchauffeImages.Length; i++)
            {
                surchauffeImages[i].gameObject.SetActive(false);
            }
        }

        if (aac.Overheat)
        {
            // The pulse starts from the first image's alpha and moves 4 units per second, so a
            // full 0 to 1 sweep takes about 0.25 s.
            tempAlpha = surchauffeImages[0].canvasRenderer.GetAlpha();
            if (isAlphaGoingUp)
            {
                tempAlpha += 4.0f * Time.deltaTime;
            }
            else
            {
                tempAlpha -= 4.0f * Time.deltaTime;
            }

            // Writes the stepped alpha to every image before the loop below re-reads it.
            UpdateBlinking(tempAlpha);
            // This loop switches direction downward once an image reaches alpha 1 and upward once
            // one reaches 0.
            for (int i = 0; i < surchauffeImages.Length; i++)
            {
                tempAlpha = surchauffeImages[i].canvasRenderer.GetAlpha();
                if (isAlphaGoingUp)
                {
                    surchauffeImages[i].canvasRenderer.SetAlpha(tempAlpha);
                    if (tempAlpha >= 1.0f)
                    {
                        isAlphaGoingUp = false;
                    }
                }
                else
                {
                    surchauffeImages[i].canvasRenderer.SetAlpha(tempAlpha);
                    if (tempAlpha <= 0.0f)
                    {
                        isAlphaGoingUp = true;
                    }
                }
            }
            // The warning both blinks and is shown only while overheated.
            textWarning.GetComponent<BlinkingText>().enabled = true;
            textWarning.gameObject.SetActive(true);
        }
        else
        {
            // Leaving overheat resets every segment to opaque so the next pulse starts from a
            // known value.
            for (int i = 0; i < surchauffeImages.Length; i++)
            {
                surchauffeImages[i].canvasRenderer.SetAlpha(1.0f);
            }

            textWarning.gameObject.SetActive(false);
        }
    }

    //----------------------------------------------------
    // NAME : UpdateBlinking(_newAlpha)
    // DESCRIPTION : update the effect of "surchauffe"
    // PARAMETERS : Alpha 
    //----------------------------------------------------
    private void UpdateBlinking(float _newAlpha)
    {
        // Applies the field tempAlpha, which Update has just set to the same value as the
        // argument, to every image; it can only turn the direction downward, on reaching 1.
        for (int i = 0; i < surchauffeImages.Length; i++)
        {
            surchauffeImages[i].canvasRenderer.SetAlpha(tempAlpha);
            if (isAlphaGoingUp)
            {
                if (tempAlpha >= 1.0f)
                {
                    isAlphaGoingUp = false;
                }
                else if (tempAlpha <= 0.0f)
                {
                    isAlphaGoingUp = true;
                }
            }
        }
    }
}
