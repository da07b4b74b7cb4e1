/*
 * Lays out a minimap HUD for one of three scenes when it starts, then makes spawner icons blink
 * during waves. Start picks a loader by the active scene's name. Each loader places the minimap
 * root, the LifeNexus panel, the map image, the raw image, the nexus icon and the spawner icons,
 * scaling positions by the screen resolution. It also picks the map sprite and fills a table of
 * which spawner is active in which wave. Update reads that table with the current wave index to
 * flash active icons, and dims every icon between waves; it relies on a loader having filled
 * spawnerIcons and spawnerIsActive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIMinimap : MonoBehaviour
{
    [SerializeField] private Image imageMinimap;
    [SerializeField] private RawImage rawImageMinimap;
    [SerializeField] private Image nexusIcon;

    /// <summary>
    /// Length of one blink cycle in seconds: icons are at full alpha for the first half and at half
    /// alpha for the second.
    /// </summary>
    private float maxTimerSpawnerBlink = 1;
    /// <summary>
    /// Index 0 is the right spawner, 1 the left and 2 the middle; rows of spawnerIsActive use the
    /// same indices.
    /// </summary>
    private Image[] spawnerIcons;
    /// <summary>
    /// Rows are spawners and columns are wave numbers; Update uses WaveManager's CurrentWave as the
    /// column, so it has to stay below the 7 columns each loader allocates.
    /// </summary>
    private bool[,] spawnerIsActive;
    /// <summary>
    /// Seconds elapsed in the current blink cycle; it only advances while a wave is running.
    /// </summary>
    private float timerSpawnerBlink;

    // Start is called before the first frame update
    void Start()
    {
        // Only these three scene names set up the minimap; in any other scene both spawner fields
        // keep their default null.
        switch (SceneManager.GetActiveScene().name)
        {
            case "_PTS":
                LoadMinimapPTS();
                break;

            case "_LVL2":
                LoadMinimapLVL2();
                break;

            case "_LVL3":
                LoadMinimapLVL3();
                break;
        }
    }

    private void LoadMinimapPTS()
    {
        // Multiplayer and solo games put the minimap root and the LifeNexus panel in different
        // places on screen.
        if (!GameManager.Instance.IsSolo)
        {
            // Each offset is a fraction of the monitor resolution, not of the game window; at
            // 1920x1080 this places the root at 0.058333334 × 1920 = 112 and 0.48981482 × 1080 =
            // 529.
            GetComponent<RectTransform>().localPosition = new Vector3(0.058333334f * Screen.currentResolution.width, 0.48981482f * Screen.currentResolution.height, 0);
            GameObject.Find("LifeNexus").GetComponent<RectTransform>().localPosition = new Vector3(0.005729167f * Screen.currentResolution.width, 0.43148148f * Screen.currentResolution.height, 0);
        }
        else
        {
            GetComponent<RectTransform>().localPosition = new Vector3(0.46770832f * Screen.currentResolution.width, 0.48055556f * Screen.currentResolution.height, 0);
            GameObject.Find("LifeNexus").GetComponent<RectTransform>().localPosition = new Vector3(0.38541666f * Screen.currentResolution.width, 0.097222224f * Screen.currentResolution.height, 0);
        }

        // GameObject.Find only returns active objects, so all three icons, including the middle
        // one, must be active in the hierarchy when this runs.
        spawnerIcons = new Image[]
        {
            GameObject.Find("SpawnerRightIcon").GetComponent<Image>(),
            GameObject.Find("SpawnerLeftIcon").GetComponent<Image>(),
            GameObject.Find("SpawnerMiddleIcon").GetComponent<Image>(),
        };
        // This level has two spawners, so the middle icon is hidden, but it stays in the array and
        // is still dimmed by Update between waves.
        spawnerIcons[2].gameObject.SetActive(false);

        // SpriteMinimap holds one map sprite per level, at index 0, 1 or 2.
        imageMinimap.sprite = SpriteManager.Instance.SpriteMinimap[0];
        imageMinimap.rectTransform.sizeDelta = new Vector2(360, 360);
        imageMinimap.rectTransform.localPosition = new Vector3(0.03125f * Screen.currentResolution.width, 0.0027777778f * Screen.currentResolution.height, 0);

        rawImageMinimap.rectTransform.localPosition = new Vector3(0.0703125f * Screen.currentResolution.width, 0.08981481f * Screen.currentResolution.height, 0);
        rawImageMinimap.rectTransform.localEulerAngles = new Vector3(0, 0, 0);

        nexusIcon.rectTransform.localPosition = new Vector3(-0.044270832f * Screen.currentResolution.width, -0.24259259f * Screen.currentResolution.height, 0);

        spawnerIcons[0].rectTransform.localPosition = new Vector3(-0.024479168f * Screen.currentResolution.width, 0.0074074073f * Screen.currentResolution.height, 0);
        spawnerIcons[0].rectTransform.localEulerAngles = new Vector3(0, 0, 0);

        spawnerIcons[1].rectTransform.localPosition = new Vector3(-0.067708336f * Screen.currentResolution.width, 0.0074074073f * Screen.currentResolution.height, 0);
        spawnerIcons[1].rectTransform.localEulerAngles = new Vector3(0, 0, 0);

        // In wave 0 only the right spawner is marked active; from wave 1 on, both spawners are.
        spawnerIsActive = new bool[2,7]
        {
            {true, true, true, true, true, true, true},
            {false, true, true, true, true, true, true}
        };
        if (!GameManager.Instance.IsSolo)
        {
            spawnerIsActive[0, 0] = true;
        }
    }

    private void LoadMinimapLVL2()
    {
        if (!GameManager.Instance.IsSolo)
        {
            GetComponent<RectTransform>().localPosition = new Vector3(0.09375f * Screen.currentResolution.width, 0.5f * Screen.currentResolution.height, 0);
            GameObject.Find("LifeNexus").GetComponent<RectTransform>().localPosition = new Vector3(0.0125f * Screen.currentResolution.width, 0.43148148f * Screen.currentResolution.height, 0);
        }
        else
        {
            GetComponent<RectTransform>().localPosition = new Vector3(0.49479166f * Screen.currentResolution.width, 0.50277776f * Screen.currentResolution.height, 0);
            GameObject.Find("LifeNexus").GetComponent<RectTransform>().localPosition = new Vector3(0.38541666f * Screen.currentResolution.width, 0.097222224f * Screen.currentResolution.height, 0);
        }

        spawnerIcons = new Image[]
        {
            GameObject.Find("SpawnerRightIcon").GetComponent<Image>(),
            GameObject.Find("SpawnerLeftIcon").GetComponent<Image>(),
            GameObject.Find("SpawnerMiddleIcon").GetComponent<Image>(),
        };
        spawnerIcons[2].gameObject.SetActive(false);

        imageMinimap.sprite = SpriteManager.Instance.SpriteMinimap[1];
        // The map size is given in UI units and is not scaled by resolution like the positions
        // are.
        imageMinimap.rectTransform.sizeDelta = new Vector2(322, 333);
        imageMinimap.rectTransform.localPosition = new Vector3(-0.008541667f * Screen.currentResolution.width, -0.029537037f * Screen.currentResolution.height, 0);

        rawImageMinimap.rectTransform.localPosition = new Vector3(0.028125f * Screen.currentResolution.width, -0.3984259f * Screen.currentResolution.height, 0);
        // The raw image is turned a quarter turn clockwise in this level only.
        rawImageMinimap.rectTransform.localEulerAngles = new Vector3(0, 0, -90);

        nexusIcon.rectTransform.localPosition = new Vector3(-0.0859375f * Screen.currentResolution.width, -0.23796296f * Screen.currentResolution.height, 0);

        spawnerIcons[0].rectTransform.localPosition = new Vector3(-0.030729167f * Screen.currentResolution.width, -0.055555556f * Screen.currentResolution.height, 0);
        spawnerIcons[0].rectTransform.localEulerAngles = new Vector3(0, 0, 0);

        spawnerIcons[1].rectTransform.localPosition = new Vector3(-0.13072917f * Screen.currentResolution.width, -0.010185185f * Screen.currentResolution.height, 0);
        spawnerIcons[1].rectTransform.localEulerAngles = new Vector3(0, 0, 0);

        // Moves the minimap camera over this level's area, keeping the same height as in the third
        // level and changing only the z coordinate.
        GameObject.Find("CameraMinimap").transform.position = new Vector3(42, 15000, -10);

        spawnerIsActive = new bool[2,7]
        {
            {true, true, true, true, true, true, true},
            {true, true, true, true, true, true, true}
        };
        if (!GameManager.Instance.IsSolo)
        {
            spawnerIsActive[0, 0] = true;
        }
    }

    private void LoadMinimapLVL3()
    {
        if (!GameManager.Instance.IsSolo)
        {
            GetComponent<RectTransform>().localPosition = new Vector3(0.1015625f * Screen.currentResolution.width, 0.5092593f * Screen.currentResolution.height, 0);
            GameObject.Find("LifeNexus").GetComponent<RectTransform>().localPosition = new Vector3(0.008333334f * Screen.currentResolution.width, 0.43148148f * Screen.currentResolution.height, 0);
        }
        else
        {
            GetComponent<RectTransform>().localPosition = new Vector3(0.49166667f * Screen.currentResolution.width, 0.5092593f * Screen.currentResolution.height, 0);
            GameObject.Find("LifeNexus").GetComponent<RectTransform>().localPosition = new Vector3(0.371875f * Screen.currentResolution.width, 0.10925926f * Screen.currentResolution.height, 0);
        }

        spawnerIcons = new Image[]
        {
            GameObject.Find("SpawnerRightIcon").GetComponent<Image>(),
            GameObject.Find("SpawnerLeftIcon").GetComponent<Image>(),
            GameObject.Find("SpawnerMiddleIcon").GetComponent<Image>(),
        };
        // The third level is the only one that shows the middle spawner icon.
        spawnerIcons[2].gameObject.SetActive(true);

        imageMinimap.sprite = SpriteManager.Instance.SpriteMinimap[2];
        imageMinimap.rectTransform.sizeDelta = new Vector2(410, 417);
        imageMinimap.rectTransform.localPosition = new Vector3(-0.0026041667f * Screen.currentResolution.width, -0.36203703f * Screen.currentResolution.height, 0);
        // Both the map image and the right spawner icon are rotated here, so this level's layout
        // is turned relative to the other two.
        imageMinimap.rectTransform.localEulerAngles = new Vector3(0, 0, -90);

        rawImageMinimap.rectTransform.localPosition = new Vector3(0.0020833334f * Screen.currentResolution.width, 0.021296296f * Screen.currentResolution.height, 0);
        rawImageMinimap.rectTransform.localEulerAngles = new Vector3(0, 0, 0);

        nexusIcon.rectTransform.localPosition = new Vector3(-0.0953125f * Screen.currentResolution.width, -0.2074074f * Screen.currentResolution.height, 0);

        spawnerIcons[0].rectTransform.localPosition = new Vector3(-0.00052083336f * Screen.currentResolution.width, -0.13796297f * Screen.currentResolution.height, 0);
        spawnerIcons[0].rectTransform.localEulerAngles = new Vector3(0, 0, -90);

        spawnerIcons[1].rectTransform.localPosition = new Vector3(-0.19166666f * Screen.currentResolution.width, -0.34537038f * Screen.currentResolution.height, 0);
        spawnerIcons[1].rectTransform.localEulerAngles = new Vector3(0, 0, 180);

        spawnerIcons[2].rectTransform.localPosition = new Vector3(-0.08229167f * Screen.currentResolution.width, -0.031481482f * Screen.currentResolution.height, 0);
        spawnerIcons[2].rectTransform.localEulerAngles = new Vector3(0, 0, 0);

        // The camera sits at a different z than in the second level, so it frames this map.
        GameObject.Find("CameraMinimap").transform.position = new Vector3(42, 15000, -73);

        // Three rows make Update blink all three icons. In solo play only the middle spawner is
        // active in wave 0; in multiplayer the right spawner is added for that wave.
        spawnerIsActive = new bool[3,7]
        {
            {false, true, true, true, true, true, true},
            {false, true, true, true, true, true, true},
            {true, true, true, true, true, true, true}
        };
        if (!GameManager.Instance.IsSolo)
        {
            spawnerIsActive[0, 0] = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Looks up the UI-tagged object and its UINumberWave on every frame to decide between
        // blinking and dimming.
        if (!GameObject.FindGameObjectWithTag("UI").GetComponentInChildren<UINumberWave>().IsBetweenWaves)
        {
            timerSpawnerBlink += Time.deltaTime;
            
            // Loops over the table's rows rather than the icon array, so in two-spawner levels the
            // hidden middle icon is skipped.
            for (int i = 0; i < spawnerIsActive.GetLength(0); i++)
            {
                // An icon whose flag is false for this wave is left untouched, so it keeps the
                // alpha it had last.
                if (spawnerIsActive[i, WaveManager.Instance.CurrentWave])
                {
                    // With a cycle of 1, a timer of 0.3 gives alpha 1 and a timer of 0.7 gives
                    // 0.5.
                    spawnerIcons[i].canvasRenderer.SetAlpha(timerSpawnerBlink < maxTimerSpawnerBlink / 2 ? 1 : 0.5f);
                }
            }

            // The reset comes after the alpha is set, so the frame that passes the limit (for
            // example 1.02) still shows 0.5, and the next frame starts bright again.
            if (timerSpawnerBlink >= maxTimerSpawnerBlink)
            {
                timerSpawnerBlink = 0;
            }
        }
        else
        {
            // Between waves the timer is neither advanced nor reset, so blinking picks up
            // mid-cycle when the next wave begins.
            for (int i = 0; i < spawnerIcons.Length; i++)
            {
                spawnerIcons[i].canvasRenderer.SetAlpha(0.5f);
            }
        }
    }
}
