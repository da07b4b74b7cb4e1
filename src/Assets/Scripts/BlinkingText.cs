/*
 * Blinks this object's Text by ping-ponging its renderer alpha over time, and brings it back to
 * full opacity when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

// Blinks its Text while enabled (OverHeat's warning)
public class BlinkingText : MonoBehaviour
{
    [SerializeField]
    private float blinkSpeed = 4.0f;

    private float timer;

    void Update()
    {
        timer += Time.deltaTime;
        // At speed 4, alpha goes from 0 to 1 and back every 0.5 s.
        GetComponent<Text>().canvasRenderer.SetAlpha(Mathf.PingPong(timer * blinkSpeed, 1.0f));
    }

    void OnDisable()
    {
        GetComponent<Text>().canvasRenderer.SetAlpha(1.0f);
    }
}
