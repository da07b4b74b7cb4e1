/*
 * Keeps two check-mark images in step with SceneController.Instance.IsVertical. Start shows the
 * mark that matches the stored value. Each click handler writes the new orientation and swaps
 * which mark is visible, so exactly one of the two is active after any call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonVideo : MonoBehaviour {

    [SerializeField]
    private Image validateHorizontal;
    [SerializeField]
    private Image validateVertical;
    void Start ()
    {
        InitValidate();
	}

    public void ClickHorizontal()
    {
        SceneController.Instance.IsVertical = false;
        validateHorizontal.gameObject.SetActive(true);
        validateVertical.gameObject.SetActive(false);
    }

    public void ClickVertical()
    {
        SceneController.Instance.IsVertical = true;
        validateHorizontal.gameObject.SetActive(false);
        validateVertical.gameObject.SetActive(true);
    }

    void InitValidate()
    {
        if (SceneController.Instance.IsVertical == true)
        {
            validateHorizontal.gameObject.SetActive(false);
            validateVertical.gameObject.SetActive(true);
        }
        else
        {
            validateHorizontal.gameObject.SetActive(true);
            validateVertical.gameObject.SetActive(false);
        }
    }
}
