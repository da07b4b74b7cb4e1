/*
 * A difficulty selector. Its two public methods set the shared WaveManager Power flag (false for
 * normal, true for hard). Each frame, an object named Normal or Hard lights its Light child only
 * while the flag matches its own choice.
 */
using UnityEngine;

public class ChangeDifficulty : MonoBehaviour {

	void Start () {
        InputManager.Instance.CutControllerPlayer(false);
	}

    public void SetNormalDifficulty()
    {
        WaveManager.Instance.Power = false;
    }

    public void SetHardDifficulty()
    {
        WaveManager.Instance.Power = true;
    }

    void Update()
    {

        // Objects with any other name never touch their light, and a missing Light child makes
        // FindChild return null, so the SetActive call throws.
        if (this.name == "Normal")
        {
            if(WaveManager.Instance.Power == false)
            {
                transform.FindChild("Light").gameObject.SetActive(true);
            }
            else
            {
                transform.FindChild("Light").gameObject.SetActive(false);
            }
        }
        if (this.name == "Hard")
        {
            if (WaveManager.Instance.Power == true)
            {
                transform.FindChild("Light").gameObject.SetActive(true);
            }
            else
            {
                transform.FindChild("Light").gameObject.SetActive(false);
            }
        }
    }
}
