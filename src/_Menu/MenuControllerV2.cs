using UnityEngine;

public class MenuControllerV2 : MonoBehaviour
{
    #region Variables

    // Page prefabs of the menu, found by name
    [SerializeField] private GameObject[] pages = null;

    // First page shown when the menu opens
    [SerializeField] private string firstPage = "SplashScreen";

    private string currentPage;

    #endregion Variables

    #region MonoBehaviour

    void Update()
    {
        // First page, once every object of the menu has started (back from a game: no title page again)
        if (currentPage == null)
        {
            SetNextPage(GameManager.Instance.IsPlayed ? "MainMenu" : firstPage);
        }
    }

    #endregion MonoBehaviour

    #region Public

    // Hand the page prefab named _page to the transition, once per change of page
    public void SetNextPage(string _page)
    {
        if (_page != currentPage)
        {
            currentPage = _page;
            foreach (GameObject page in pages)
            {
                if (page.name == _page)
                {
                    PageTransition.Instance.AddPageToTransition(page);
                    return;
                }
            }
        }
    }

    #endregion Public
}
