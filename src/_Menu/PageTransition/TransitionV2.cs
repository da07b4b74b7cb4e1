/*
 * Holds one page's transition settings as serialized fields and returns each through its own
 * getter, with nothing here changing them at run time. Each direction has a type, a start delay
 * and a speed.
 */
using UnityEngine;

// Transition settings of a page prefab, read by PageTransition
public class TransitionV2 : MonoBehaviour
{
    #region Enums

    /// <summary>
    /// The in and out enums share members but are separate types, so one can't stand for the other
    /// without a cast.
    /// </summary>
    public enum InTransitionType
    {
        FadeInstant,
        FadeGradual
    }

    public enum OutTransitionType
    {
        FadeInstant,
        FadeGradual
    }

    #endregion Enums

    #region Variables

    [SerializeField] private Vector2 spawnPosition = Vector2.zero;

    [SerializeField] private InTransitionType inTransitionType = InTransitionType.FadeGradual;
    [SerializeField] private OutTransitionType outTransitionType = OutTransitionType.FadeGradual;

    // Delay before the fade starts (seconds)
    [SerializeField] private float fadeInTimer = 0f;
    [SerializeField] private float fadeOutTimer = 0f;

    // Alpha gained or lost per second
    [SerializeField] private float fadeInSpeed = 1f;
    /// <summary>
    /// Going from alpha 1 to 0 takes one second at speed 1 and two seconds at speed 0.5. With a
    /// timer of 0.5 and a speed of 2, the fade ends one second after it is asked for.
    /// </summary>
    [SerializeField] private float fadeOutSpeed = 1f;

    #endregion Variables

    #region Public

    public Vector2 GetSpawnPosition()
    {
        return spawnPosition;
    }

    public InTransitionType GetInTransitionType()
    {
        return inTransitionType;
    }

    public OutTransitionType GetOutTransitionType()
    {
        return outTransitionType;
    }

    public float GetFadeInTimer()
    {
        return fadeInTimer;
    }

    public float GetFadeOutTimer()
    {
        return fadeOutTimer;
    }

    public float GetFadeInSpeed()
    {
        return fadeInSpeed;
    }

    public float GetFadeOutSpeed()
    {
        return fadeOutSpeed;
    }

    #endregion Public
}
