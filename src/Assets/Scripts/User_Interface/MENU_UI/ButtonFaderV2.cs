/*
 * Each Fade call raises a stored alpha, starting at 0, and writes it to this object's Images and
 * its children's Texts while keeping their colours; IsFaded turns true at full opacity.
 */
using UnityEngine;
using UnityEngine.UI;

// Fades a menu button in, step by step (driven by FixButtonBrancher)
public class ButtonFaderV2 : MonoBehaviour
{
    private float alpha;

    public void Fade(float _step)
    {
        // With step 0.3, alpha goes 0.3, 0.6, 0.9, then is capped at 1.
        alpha = Mathf.Min(alpha + _step, 1f);

        foreach (Image img in GetComponents<Image>())
        {
            img.color = new Vector4(img.color.r, img.color.g, img.color.b, alpha);
        }

        foreach (Text txt in GetComponentsInChildren<Text>())
        {
            txt.color = new Vector4(txt.color.r, txt.color.g, txt.color.b, alpha);
        }
    }

    public bool IsFaded()
    {
        return alpha >= 1f;
    }
}
