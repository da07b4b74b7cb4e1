using UnityEngine;

// Selection frame that SelectButtons shows on this button instead of its usual one
public class ChangeSelected : MonoBehaviour
{
    [SerializeField]
    private Sprite selecteur;

    /// <summary>
    /// SelectButtons uses this sprite for its frame and makes the frame 1.1 times the button's
    /// height instead of 1.25.
    /// </summary>
    public Sprite Selecteur
    {
        get { return selecteur; }
    }
}
