/*
 * Keeps an index into Screen.resolutions and, once a roll has finished, moves it one step and
 * applies that resolution without changing the full-screen mode. Start seeds the index from the
 * current screen size. Update then uses up the TurnL and TurnR flags, which are set from outside,
 * only while FinishRoll is true.
 */
using UnityEngine;

// Resolution roulette: each roll steps through the screen's resolutions and applies the chosen one
public class SelectResolution : MonoBehaviour
{
    #region fields
    [SerializeField]
    private bool modeRoulette = true;

    private bool finishRoll = true;

    private bool turnR;

    private bool turnL;

    private int indexResolution;
    #endregion

    #region properties
    public bool ModeRoulette { get => modeRoulette; }

    public bool FinishRoll { get => finishRoll; set => finishRoll = value; }

    public bool TurnR { set => turnR = value; }

    public bool TurnL { set => turnL = value; }
    #endregion

    void Start()
    {
        Resolution[] resolutions = Screen.resolutions;
        // The last matching entry wins, and if none matches the index stays 0.
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
            {
                indexResolution = i;
            }
        }
    }

    void Update()
    {
        if (finishRoll)
        {
            // If both flags are set in one frame, both steps run and the index ends where it
            // started.
            if (turnL)
            {
                ChangeResolution(1);
                turnL = false;
            }

            if (turnR)
            {
                ChangeResolution(-1);
                turnR = false;
            }
        }
    }

    private void ChangeResolution(int _step)
    {
        Resolution[] resolutions = Screen.resolutions;
        // Adding Length keeps the sum non-negative before the modulo. With 5 resolutions and index
        // 0, a step of -1 gives (0-1+5)%5 = 4.
        indexResolution = (indexResolution + _step + resolutions.Length) % resolutions.Length;
        Screen.SetResolution(resolutions[indexResolution].width, resolutions[indexResolution].height, Screen.fullScreen);
    }
}
