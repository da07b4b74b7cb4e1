/*
 * Fades the alpha of UI Image and Text components, either on this object only or on it and all its
 * children, either once up to a maximum or back and forth between a minimum and a maximum. Start
 * gathers the targets and sets the shared colorAlpha to the minimum. Each Update then moves
 * colorAlpha with the chosen fade routine and writes it to the targets. Single-target modes write
 * whole cached colors back, while the Multiple modes replace only the alpha of each child's
 * current color. Timing uses unscaled delta time, so fading continues while Time.timeScale is
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFading : MonoBehaviour
{
    /// <summary>
    /// Alpha range: x is the starting value and the lower bound, y the upper bound the fades head
    /// toward.
    /// </summary>
    [SerializeField]
    private Vector2 MinMaxFade = new Vector2(0, 1);
    /// <summary>
    /// Fraction of the remaining gap covered per second of unscaled time; with 0.03 and a frame of
    /// about 0.0167 s, each frame closes only about 0.0005 of the gap.
    /// </summary>
    [SerializeField]
    private float fadeSmooth = 0.03f;
    /// <summary>
    /// Multiple variants fade every Image or Text found by GetComponentsInChildren, which includes
    /// this object; the others fade only this object's own components.
    /// </summary>
    public enum FadeSettings { FadeAtStart, ConstantFade, MultipleFadeAtStart, MultipleConstantFade };
    [SerializeField]
    private FadeSettings fadeSetting;
    public enum FadeFocus { Image, Text, ImageAndText };
    [SerializeField]
    private FadeFocus fadeFocus;
    /// <summary>
    /// Cached colors for single-target modes; only their alpha changes after Start, so their RGB
    /// stay as read in Start.
    /// </summary>
    private Color color;
    private Color colorTxt;
    private Image[] multipleImage;
    private Text[] multipleText;

    private float colorAlpha;
    /// <summary>
    /// In FadeAtStart this becomes true once the maximum is reached and stops further fading; in
    /// ConstantFade it is true while alpha falls toward the minimum.
    /// </summary>
    private bool lerp;

    // Use this for initialization
    void Start()
    {
        // Gathering comes first so the first write has targets; it also resets colorAlpha to
        // MinMaxFade.x, so the first frame shows the minimum.
        GetColorComponent();
        UpdateColorComponent();
    }

    // Update is called once per frame
    void Update()
    {
        switch (fadeSetting)
        {
            case FadeSettings.FadeAtStart:
            case FadeSettings.MultipleFadeAtStart:
                FadeAtStart();
                break;
            case FadeSettings.ConstantFade:
            case FadeSettings.MultipleConstantFade:
                ConstantFade();
                break;
        }
        UpdateColorComponent();
    }

    void FadeAtStart()
    {
        // Lerp with a small factor only approaches its target, so within 0.05 of the maximum alpha
        // snaps to it and lerp stops further steps; e.g. with y = 1, an alpha of 0.96 jumps to 1.
        if (colorAlpha > MinMaxFade.y - 0.05f)
        {
            colorAlpha = MinMaxFade.y;
            lerp = true;
        }
        if (!lerp)
            colorAlpha = Mathf.Lerp(colorAlpha, MinMaxFade.y, fadeSmooth * Time.unscaledDeltaTime);
        // Multiple modes read colorAlpha directly in UpdateMultipleComponent, so only
        // single-target modes copy it into the cached colors.
        if (fadeSetting != FadeSettings.MultipleConstantFade && fadeSetting != FadeSettings.MultipleFadeAtStart)
        {
            color.a = colorAlpha;
            colorTxt.a = colorAlpha;
        }
    }

    void ConstantFade()
    {
        // Rising stops at y - 0.05 and switches to falling, and falling stops at x + 0.05 and
        // switches to rising; with the default range 0 to 1 the alpha turns at 0.95 and 0.05,
        // since the Lerp never reaches 1 or 0 on its own.
        if (colorAlpha > MinMaxFade.y - 0.05f && !lerp)
        {
            colorAlpha = MinMaxFade.y - 0.05f;
            lerp = true;
        }
        else if (colorAlpha < MinMaxFade.x + 0.05f && lerp)
        {
            colorAlpha = MinMaxFade.x + 0.05f;
            lerp = false;
        }
        if (!lerp)
        {
            colorAlpha = Mathf.Lerp(colorAlpha, MinMaxFade.y, fadeSmooth * Time.unscaledDeltaTime);
        }
        else
        {
            colorAlpha = Mathf.Lerp(colorAlpha, MinMaxFade.x, fadeSmooth * Time.unscaledDeltaTime);
        }
        if (fadeSetting != FadeSettings.MultipleConstantFade && fadeSetting != FadeSettings.MultipleFadeAtStart)
        {
            color.a = colorAlpha;
            colorTxt.a = colorAlpha;
        }
    }

    void GetColorComponent()
    {
        if (fadeSetting == FadeSettings.MultipleConstantFade || fadeSetting == FadeSettings.MultipleFadeAtStart)
        {
            GetMultipleComponent();
        }

        else if (fadeSetting == FadeSettings.ConstantFade || fadeSetting == FadeSettings.FadeAtStart)
        {
            GetUniComponent();
        }
        colorAlpha = MinMaxFade.x;
    }

    /// <summary>
    /// Arrays not gathered for the chosen focus stay null, which UpdateMultipleComponent checks
    /// before looping.
    /// </summary>
    void GetMultipleComponent()
    {
        switch (fadeFocus)
        {
            case FadeFocus.Image:
                multipleImage = GetComponentsInChildren<Image>();
                break;
            case FadeFocus.Text:
                multipleText = GetComponentsInChildren<Text>();
                break;
            case FadeFocus.ImageAndText:
                multipleImage = GetComponentsInChildren<Image>();
                multipleText = GetComponentsInChildren<Text>();
                break;
        }
    }

    /// <summary>
    /// Colors are read once here; a missing component leaves its cached color at the default, and
    /// UpdateUniComponent then skips that component.
    /// </summary>
    void GetUniComponent()
    {
        switch (fadeFocus)
        {
            case FadeFocus.Image:
                if (GetComponent<Image>())
                {
                    color = GetComponent<Image>().color;
                }
                break;
            case FadeFocus.Text:
                if (GetComponent<Text>())
                {
                    colorTxt = GetComponent<Text>().color;
                }
                break;
            case FadeFocus.ImageAndText:
                if (GetComponent<Image>())
                {
                    color = GetComponent<Image>().color;
                }
                if (GetComponent<Text>())
                {
                    colorTxt = GetComponent<Text>().color;
                }
                break;
        }
        color.a = MinMaxFade.x;
        colorTxt.a = MinMaxFade.x;
    }

    void UpdateColorComponent()
    {
        if (fadeSetting == FadeSettings.MultipleConstantFade || fadeSetting == FadeSettings.MultipleFadeAtStart)
        {
            UpdateMultipleComponent();
        }
        else if (fadeSetting == FadeSettings.ConstantFade || fadeSetting == FadeSettings.FadeAtStart)
        {
            UpdateUniComponent();
        }
    }

    void UpdateMultipleComponent()
    {
        switch (fadeFocus)
        {
            case FadeFocus.Image:
                if (multipleImage != null)
                {
                    foreach (Image img in multipleImage)
                    {
                        // Keeps the element's current RGB and replaces only alpha, so colour
                        // changes made elsewhere on these children survive; the Vector4 converts
                        // implicitly to Color.
                        img.color = new Vector4(img.color.r, img.color.g, img.color.b, colorAlpha);

                    }
                }
                break;
            case FadeFocus.Text:
                if (multipleText != null)
                {
                    foreach (Text text in multipleText)
                    {
                        text.color = new Vector4(text.color.r, text.color.g, text.color.b, colorAlpha);
                    }
                }
                break;
            case FadeFocus.ImageAndText:
                if (multipleImage != null)
                {
                    foreach (Image img in multipleImage)
                    {
                        {
                            img.color = new Vector4(img.color.r, img.color.g, img.color.b, colorAlpha);
                        }
                    }
                }
                if (multipleText != null)
                {
                    foreach (Text text in multipleText)
                    {
                        text.color = new Vector4(text.color.r, text.color.g, text.color.b, colorAlpha);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Writes the whole cached color, so any RGB change made elsewhere on these components is
    /// overwritten every frame.
    /// </summary>
    void UpdateUniComponent()
    {
        switch (fadeFocus)
        {
            case FadeFocus.Image:
                if (GetComponent<Image>())
                    GetComponent<Image>().color = color;
                break;
            case FadeFocus.Text:
                if (GetComponent<Text>())
                    GetComponent<Text>().color = colorTxt;
                break;
            case FadeFocus.ImageAndText:
                if (GetComponent<Image>())
                    GetComponent<Image>().color = color;
                if (GetComponent<Text>())
                    GetComponent<Text>().color = colorTxt;
                break;
        }
    }
}
