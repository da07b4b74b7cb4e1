/*
 * Shows each player's gold, animates gains and warns about missing gold. When ReceivedGold is set
 * for a player, Update runs UpdateGold, which counts the shown number up to GameManager's value
 * over 0.5 s while shrinking the text, and then recolors UITraps' price texts via CheckAccount.
 * ActiveMsgGold recycles a small pool of "+N" texts per player that float upward and clear
 * themselves in Update. ActiveMsgInsuffisant shows a per-player warning that a coroutine hides
 * after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGold : MonoBehaviour
{
    [SerializeField]
    private Text[] goldText;

    [SerializeField]
    private Text[] goldInsuffisant;

    [SerializeField]
    private float timerMsgInsuffisant;

    [SerializeField]
    private Text[] goldGainj1;

    [SerializeField]
    private Text[] goldGainj2;

    [SerializeField]
    private float timerMsgGold;

    /// <summary>
    /// Next pool slot ActiveMsgGold uses for each player; wraps to 0 at the pool length.
    /// </summary>
    private int nbUpdateGold = 0;
    private int nbUpdateGoldj2 = 0;

    /// <summary>
    /// Set from outside to start a count-up; Update clears it once consumed.
    /// </summary>
    public bool[] ReceivedGold
    {
        get { return receivedGold; }
        set { receivedGold = value; }
    }

    /// <summary>
    /// Gold value the count-up starts from; updated when an animation ends or gold drops.
    /// </summary>
    private int[] oldGoldPlayers = new int[2];
    /// <summary>
    /// Value currently written to goldText, which can differ from GameManager's value
    /// mid-animation.
    /// </summary>
    private int[] currentlyDisplayedGold = new int[2];
    private bool[] UIGoldNeedsUpdate = new bool[2];
    private bool[] receivedGold = new bool[2];

    /// <summary>
    /// Count-up text shrinks from maxScale to minScale.
    /// </summary>
    private Vector3 minScale = new Vector3(0.3f, 0.36f, 1);
    private Vector3 maxScale = new Vector3(0.6f, 0.72f, 1);

    private float[] timerGold = new float[2];
    private float maxTimerGold = 0.5f;

    /// <summary>
    /// Start position every Player1 popup is moved back to before reuse.
    /// </summary>
    private Vector3 tempPosGainj1;
    private Vector3 tempPosGainj2;         //For ReinitPos

    /// <summary>
    /// Marks which pool slots are currently rising.
    /// </summary>
    private bool[] updateGold = new bool[5];
    private bool[] updateGoldj2 = new bool[5];

    private float[] timerUpdateGold = new float[5];
    private float[] timerUpdateGoldj2 = new float[5];

    //----------------------------------------------------
    // NAME : Start()
    // DESCRIPTION : Unity func Start, define some value
    // PARAMETERS : none
    //----------------------------------------------------
    void Start()
    {
        // Solo runs once, so only Player1's text is initialised.
        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
        {
            oldGoldPlayers[i] = GameManager.Instance.GoldPlayers[i];
            currentlyDisplayedGold[i] = oldGoldPlayers[i];
            goldText[i].text = string.Format("{0}", GameManager.Instance.GoldPlayers[i]);
        }

        if (goldGainj1 != null)
        {
            for (int i = 0; i < goldGainj1.Length; i++)
            {
                // After the loop this holds the position of the last pool entry, which all popups
                // restart from.
                tempPosGainj1 = goldGainj1[i].rectTransform.position;
                // Popups start empty so nothing shows until ActiveMsgGold fills one.
                goldGainj1[i].text = string.Empty;
            }
        }

        if (!GameManager.Instance.IsSolo)
        {
            if (goldGainj2 != null)
            {
                for (int i = 0; i < goldGainj2.Length; i++)
                {
                    tempPosGainj2 = goldGainj2[i].rectTransform.position;
                    goldGainj2[i].text = string.Empty;
                }
            }
        }
    }

    //----------------------------------------------------
    // NAME : Update()
    // DESCRIPTION : Unity func Update, tick update every frame
    // PARAMETERS : none
    //----------------------------------------------------
    void Update()
    {
        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
        {
            // A new notice restarts the timer, so a gain arriving mid-animation counts up from the
            // old value again.
            if (ReceivedGold[i])
            {
                UIGoldNeedsUpdate[i] = true;
                receivedGold[i] = false;
                timerGold[i] = 0;
            }

            if (UIGoldNeedsUpdate[i])
            {
                UpdateGold(i);
            }
        }

        for (int i = 0; i < goldGainj1.Length; i++)
        {
            if (updateGold[i])
            {
                // Rises 50 units per second, so the 100-unit limit below is reached after about 2
                // s.
                goldGainj1[i].rectTransform.position = goldGainj1[i].rectTransform.position + new Vector3(0.0f, 50.0f, 0.0f) * Time.deltaTime;
            }

            // Past the limit the popup is blanked and stops moving, freeing its slot visually.
            if (goldGainj1[i].rectTransform.position.y > tempPosGainj1.y + 100.0f && goldGainj1[i] != null)
            {
                goldGainj1[i].text = string.Empty;
                updateGold[i] = false;
            }
        }

        if (!GameManager.Instance.IsSolo)
        {
            for (int i = 0; i < goldGainj2.Length; i++)
            {
                if (updateGoldj2[i])
                {
                    goldGainj2[i].rectTransform.position = goldGainj2[i].rectTransform.position + new Vector3(0.0f, 50.0f, 0.0f) * Time.deltaTime;
                }

                if (goldGainj2[i].rectTransform.position.y > tempPosGainj2.y + 100.0f && goldGainj2[i] != null)
                {
                    goldGainj2[i].text = string.Empty;
                    updateGoldj2[i] = false;
                }
            }
        }
    }

    //----------------------------------------------------
    // NAME : UpdateGold()
    // DESCRIPTION : update gold on the script UIGold
    // PARAMETERS : int index indice du script
    //----------------------------------------------------
    private void UpdateGold(int _index)
    {
        // Four cases: no change stops at once; a drop snaps the number down with no animation; a
        // finished timer ends the animation; otherwise the count-up advances.
        if (oldGoldPlayers[_index] == GameManager.Instance.GoldPlayers[_index])
        {
            UIGoldNeedsUpdate[_index] = false;
        }
        else if (oldGoldPlayers[_index] > GameManager.Instance.GoldPlayers[_index])
        {
            UIGoldNeedsUpdate[_index] = false;
            timerGold[_index] = 0;
            oldGoldPlayers[_index] = GameManager.Instance.GoldPlayers[_index];
            currentlyDisplayedGold[_index] = oldGoldPlayers[_index];
        }
        else if (timerGold[_index] >= maxTimerGold)
        {
            UIGoldNeedsUpdate[_index] = false;
            timerGold[_index] = 0;
            // The end keeps the last interpolated number on screen while oldGold takes the new
            // value.
            oldGoldPlayers[_index] = GameManager.Instance.GoldPlayers[_index];
        }
        else
        {
            if (oldGoldPlayers[_index] < GameManager.Instance.GoldPlayers[_index])
            {
                timerGold[_index] += Time.deltaTime;
                // E.g. old 100, new 200, timer 0.25 of 0.5 gives 150 shown, with scale halfway to
                // minScale, at (0.45, 0.54).
                currentlyDisplayedGold[_index] = Mathf.RoundToInt(Mathf.Lerp(oldGoldPlayers[_index], GameManager.Instance.GoldPlayers[_index], timerGold[_index] / maxTimerGold));
                goldText[_index].transform.localScale = Vector3.Lerp(maxScale, minScale, timerGold[_index] / maxTimerGold);
            }
        }

        // Written every frame the update runs, including the frame it finishes.
        goldText[_index].text = string.Format("{0}", currentlyDisplayedGold[_index]);

        // Rechecks affordability on every update frame, using the real gold rather than the
        // displayed number.
        CheckAccount(_index);
    }

    //----------------------------------------------------
    // NAME : CheckAccount()
    // DESCRIPTION : Called to check if the gold account is enought
    // PARAMETERS : int _index
    //----------------------------------------------------
    private void CheckAccount(int _index)
    {
        // Checks the player's four trap slots, coloring a price red when the player's gold is
        // below that trap's cost and white otherwise.
        for (int i = 0; i < 4; i++)
        {
            if (GameManager.Instance.GoldPlayers[_index] < TrapManager.Instance.NecessaryGold(GameManager.Instance.TrapsPlayers[_index, i]))
            {
                GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UITraps>().TextPricePlayer[_index, i].color = Color.red;
            }
            else
            {
                GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UITraps>().TextPricePlayer[_index, i].color = Color.white;
            }
        }
    }

    //----------------------------------------------------
    // NAME : ActiveMsgInsuffisant()
    // DESCRIPTION : Called to active message on UI
    // PARAMETERS : Player player
    //----------------------------------------------------
    public void ActiveMsgInsuffisant(Player player)
    {
        if (goldInsuffisant[(int)player] != null)
        {
            goldInsuffisant[(int)player].gameObject.SetActive(true);
        }

        // Each call starts its own hide timer, so the first one to expire hides the message even
        // if a later call is still pending.
        StartCoroutine(DesactiveMsgInsuffisant(player, timerMsgInsuffisant));
    }

    //----------------------------------------------------
    // NAME : DesactiveMsgInsuffisant()
    // DESCRIPTION : Called to desactive message on UI 
    // PARAMETERS : Player player, float timer
    //----------------------------------------------------
    IEnumerator DesactiveMsgInsuffisant(Player player, float timer)
    {
        yield return new WaitForSeconds(timer);
        if (goldInsuffisant[(int)player] != null)
        {
            goldInsuffisant[(int)player].gameObject.SetActive(false);
        }
    }

    //----------------------------------------------------
    // NAME : ActiveMsgGold()
    // DESCRIPTION : Called to active message UI Gold
    // PARAMETERS : Player player, float value
    //----------------------------------------------------
    public void ActiveMsgGold(Player player, float value)
    {
        if (player == Player.Player1)
        {
            // A missing pool entry skips the display but the slot index still advances below.
            if (goldGainj1[nbUpdateGold] != null)
            {
                goldGainj1[nbUpdateGold].rectTransform.position = tempPosGainj1;

                // The previous popup is nudged up 20 units so the new one does not overlap it; at
                // slot 0 the previous one is the last pool entry.
                if (nbUpdateGold != 0)
                {
                    RectTransform temp = goldGainj1[nbUpdateGold - 1].rectTransform;
                    temp.position = temp.position + new Vector3(0.0f, 20.0f, 0.0f);
                }
                else
                {
                    RectTransform temp = goldGainj1[goldGainj1.Length - 1].rectTransform;
                    temp.position = temp.position + new Vector3(0.0f, 20.0f, 0.0f);
                }

                // E.g. value 25 shows "+25".
                goldGainj1[nbUpdateGold].text = "+" + value.ToString();
                updateGold[nbUpdateGold] = true;
            }

            timerUpdateGold[nbUpdateGold] = timerMsgGold;

            // With a pool of 3, successive calls use slots 0, 1, 2, 0, and so on, reusing the
            // oldest popup.
            nbUpdateGold++;

            if (nbUpdateGold >= goldGainj1.Length)
            {
                nbUpdateGold = 0;
            }
        }
        else
        {
            // Any player other than Player1 uses the second pool.
            if (goldGainj2[nbUpdateGoldj2] != null)
            {
                goldGainj2[nbUpdateGoldj2].rectTransform.position = tempPosGainj2;

                if (nbUpdateGoldj2 != 0)
                {
                    RectTransform temp = goldGainj2[nbUpdateGoldj2 - 1].rectTransform;
                    temp.position = temp.position + new Vector3(0.0f, 20.0f, 0.0f);
                }
                else
                {
                    RectTransform temp = goldGainj2[goldGainj2.Length - 1].rectTransform;
                    temp.position = temp.position + new Vector3(0.0f, 20.0f, 0.0f);
                }

                goldGainj2[nbUpdateGoldj2].text = "+" + value.ToString();
                updateGoldj2[nbUpdateGoldj2] = true;
            }

            timerUpdateGoldj2[nbUpdateGoldj2] = timerMsgGold;

            nbUpdateGoldj2++;

            if (nbUpdateGoldj2 >= goldGainj2.Length)
            {
                nbUpdateGoldj2 = 0;
            }
        }
    }
}
