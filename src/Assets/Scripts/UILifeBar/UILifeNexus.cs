/*
 * Mirrors the life of the object tagged "Nexus" into a red fill bar and a "life / max" text,
 * reading its Nexus component every frame. A drop in life compared with the last recorded value
 * starts a half-second feedback. During it the text shrinks and a hit overlay fades from opaque to
 * clear. Blink is a separate coroutine that toggles any given object on a fixed rhythm.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILifeNexus : MonoBehaviour {

    [SerializeField]
    private Image imageLifeNexusRed;
    [SerializeField]
    private Text textLifeNexus;
    [SerializeField]
    private Image imageLifeNexusBlink;
    [SerializeField]
    private Image imageFeedbackHitNexus;

    private GameObject nexus;

    private int LifeNexusMax;
    private int oldLifeNexus;
    private bool nexusGotHit;

    private Vector3 startScaleLifeText = new Vector3(.8f, 1, 1);
    private Vector3 endScaleLifeText = new Vector3(.4f, .5f, 1);
    private float timerScaleLifeText;
    private float maxTimerScaleLifeText = .5f;

    private float timerBlinkLife = 0.2f;
    private int nbBlink = 0;

    void Start () {
        nexus = GameObject.FindGameObjectWithTag("Nexus");
        // The maximum is read once, so the bar and text assume it never changes afterwards.
        LifeNexusMax = nexus.GetComponent<Nexus>().LifeNexusMax;
        oldLifeNexus = LifeNexusMax;
    }
	
	// Update is called once per frame
	void Update () {
        if (nexus != null){
            // A drop is only detected while no feedback is running. The recorded life stays
            // unchanged until then, so a hit during the feedback starts a new one right after it
            // ends.
            if (!nexusGotHit && oldLifeNexus > nexus.GetComponent<Nexus>().Life_Nexus)
            {
                nexusGotHit = true;
                oldLifeNexus = nexus.GetComponent<Nexus>().Life_Nexus;
            }
            else if (nexusGotHit && timerScaleLifeText < maxTimerScaleLifeText)
            {
                timerScaleLifeText += Time.deltaTime;
                textLifeNexus.transform.localScale = Vector3.Lerp(startScaleLifeText, endScaleLifeText, timerScaleLifeText/maxTimerScaleLifeText);
            }
            else
            {
                // Reached once the timer passes 0.5 s, or on any frame with no new hit.
                nexusGotHit = false;
                timerScaleLifeText = 0f;
                imageFeedbackHitNexus.gameObject.SetActive(false);
            }
            if(nexusGotHit)
            {
                FeedbackHitNexus();
            }
            imageLifeNexusRed.fillAmount = (float)nexus.GetComponent<Nexus>().Life_Nexus / (float)LifeNexusMax;
            textLifeNexus.text = string.Format("{0} / {1}", (float)nexus.GetComponent<Nexus>().Life_Nexus, LifeNexusMax);
        }
        else {
            textLifeNexus.text = string.Format("{0} / {1}", 0, LifeNexusMax);
        }

	}

    private void FeedbackHitNexus()
    {
        imageFeedbackHitNexus.gameObject.SetActive(true);
        // Alpha uses the same timer as the text scale, so both animations finish together.
        imageFeedbackHitNexus.canvasRenderer.SetAlpha(Mathf.Lerp(1f, 0f, timerScaleLifeText/ maxTimerScaleLifeText));
    }

    public IEnumerator Blink(GameObject image, float timer)
    {
        yield return new WaitForSeconds(timer);
        if (image.activeSelf)
        {
            image.SetActive(false);
        }
        else
        {
            image.SetActive(true);
        }

        // nbBlink is shared by every running Blink. From zero, one chain waits nine times, the
        // first with the given timer and the rest 0.2 s each. It ends by forcing the object
        // hidden.
        if (nbBlink < 8)
        {
            StartCoroutine(Blink(image, timerBlinkLife));
            nbBlink++;
        }
        else
        {
            image.SetActive(false);
            nbBlink = 0;
        }
    }
}
