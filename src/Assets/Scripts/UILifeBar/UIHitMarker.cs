/*
 * Shows up to two hit-marker images, one per player, each driven by its own timer and active flag
 * in parallel arrays indexed 0 or 1. ActivateHitMarker starts or restarts a marker, and Update
 * advances only the active ones. A marker appears at once, holds its scale for the first 0.1 s,
 * then shrinks over the rest of its 0.3 s life and is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHitMarker : MonoBehaviour {

    [SerializeField]
    private Image[] hitMarker;

    private float[] timerHitMarker = new float[2];
    private float basicTimerHitMarker = 0.3f;
    private float basicDelayHitMarker = 0.1f;

    /// <summary>
    /// Scale range of the shrink, applied only to x and y.
    /// </summary>
    private Vector3 maxScaleHitMarker = new Vector3(1.2f, 1.2f, 1f);
    private Vector3 minScaleHitMarker = new Vector3(0.8f, 0.8f, 1f);

    private bool[] hitMarkerState = new bool[2];

    public void ActivateHitMarker(int _index) {
        if (!hitMarkerState[_index])
        {
            hitMarkerState[_index] = true;
            timerHitMarker[_index] = 0f;
        }
        else
        {
            // A repeated hit jumps the timer to the delay, so the marker keeps showing and its
            // shrink restarts from full scale.
            timerHitMarker[_index] = basicDelayHitMarker;
        }
    }

    private void Update() {
        // In solo play only the first marker is advanced.
        for (int i = 0; i < (GameManager.Instance.IsSolo ? 1 : 2); i++)
        {
            if (hitMarkerState[i])
            {
                UpdateHitMarker(i);
            }
        }
    }

    private void UpdateHitMarker(int _index)
    {
        timerHitMarker[_index] += Time.deltaTime;
        if (timerHitMarker[_index] >= basicTimerHitMarker)
        {
            timerHitMarker[_index] = 0f;
            hitMarker[_index].gameObject.SetActive(false);
            hitMarkerState[_index] = false;
        }
        else
        {
            if (timerHitMarker[_index] >= basicDelayHitMarker)
            {
                hitMarkerState[_index] = true;
                // For example, at 0.2 s the lerp factor is (0.2 - 0.1) / (0.3 - 0.1) = 0.5, giving
                // a scale of 1.0.
                hitMarker[_index].transform.localScale = Vector3.Lerp(maxScaleHitMarker, minScaleHitMarker, (timerHitMarker[_index] - basicDelayHitMarker) / (basicTimerHitMarker - basicDelayHitMarker));
            }
        }

        if (hitMarkerState[_index])
        {
            hitMarker[_index].gameObject.SetActive(true);
        }
    }
}
