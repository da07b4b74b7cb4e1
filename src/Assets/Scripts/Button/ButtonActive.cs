using UnityEngine;
using UnityEngine.UI;

// Panel of a menu page: open once its page has faded in entirely
public class ButtonActive : MonoBehaviour
{
    [HideInInspector]
    public bool isOpen;

    void Update()
    {
        if (!isOpen)
        {
            // Only the first Graphic found in the children is tested. Once true, isOpen is never
            // cleared here.
            isOpen = GetComponentInChildren<Graphic>().color.a >= 1f;
        }
    }
}
