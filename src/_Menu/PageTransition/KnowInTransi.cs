using UnityEngine;

// On the parent of the menu pages: a transition runs while the old page and the new one are both there
public class KnowInTransi : MonoBehaviour
{
    [HideInInspector]
    public bool inTransi;

    void Update()
    {
        inTransi = GetComponentsInChildren<TransitionV2>().Length > 1;
    }
}
