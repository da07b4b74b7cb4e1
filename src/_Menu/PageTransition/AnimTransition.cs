using UnityEngine;

// Curtain played by PageTransition on each change of page
[RequireComponent(typeof(Animator))]
public class AnimTransition : MonoBehaviour
{
    [SerializeField] private string trigger = "Launch";

    public void LaunchAnim()
    {
        GetComponent<Animator>().SetTrigger(trigger);
    }
}
