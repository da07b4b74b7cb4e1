/*
 * Keeps the Image and RawImage components under this object, and its own Text components, hidden
 * until the parent ButtonActive reports isOpen, then shows them once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveManual : MonoBehaviour
{
    bool isActive;

    // Start is called before the first frame update
    void Start()
    {
        isActive = false;
        foreach (Image im in GetComponentsInChildren<Image>())
        {
            im.enabled = false;
        }

        foreach (RawImage im in GetComponentsInChildren<RawImage>())
        {
            im.enabled = false;
        }

        // This uses GetComponents, not GetComponentsInChildren, so only Text on this object itself
        // is toggled.
        foreach (Text im in GetComponents<Text>())
        {
            im.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // isActive latches after the first reveal, so nothing here hides them again;
        // GetComponentInParent also checks this object itself.
        if (!isActive && GetComponentInParent<ButtonActive>().isOpen)
        {
            foreach (Image im in GetComponentsInChildren<Image>())
            {
                im.enabled = true;
                
            }

            foreach (RawImage im in GetComponentsInChildren<RawImage>())
            {
                im.enabled = true;
            }

            foreach (Text im in GetComponents<Text>())
            {
                im.enabled = true;
            }
            isActive = true;
        }
    }
}
