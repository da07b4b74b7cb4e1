using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Instantiates page prefabs, fades the newest page in and every other tracked page out, and
/// destroys each page once it is invisible. Only one instance is kept.
/// </summary>
public class PageTransition : MonoBehaviour
{
    #region Variables

    private static PageTransition instance = null;
    public static PageTransition Instance
    {
        get
        {
            // If Instance is read before any scene object has run Start, a bare object is created,
            // and its l, r and parenty are null.
            if (instance == null)
            {
                instance = new GameObject("PageTransition").AddComponent<PageTransition>();
                instance.Initialization();
            }
            return PageTransition.instance;
        }
        private set { }
    }

    [SerializeField] private AnimTransition l = null;
    [SerializeField] private AnimTransition r = null;

    [SerializeField] private Transform parenty = null;

    private List<TransitionData> pagesList;

    private GameObject currentPage;

    #endregion Variables

    #region MonoBehaviour

    void Start ()
    {
        // A scene instance takes over only when none exists yet. A later duplicate destroys its
        // whole GameObject.
        if (instance == null)
        {
            instance = this;
            instance.Initialization();
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    void Update()
    {
        UpdatePages();
    }

    #endregion MonoBheaviour

    #region Public

    // Include the page in the in & out transition
    public void AddPageToTransition(GameObject _page)
    {
        // The side animations are skipped for the page named "SplashScreen" and run for every
        // other page that is added.
        if (_page.name != "SplashScreen")
        {
            if(r != null)
            r.LaunchAnim();

            if (l != null)
            l.LaunchAnim();
        }

        // Initialized instantiates the page and makes it current, so adding a page also starts the
        // fade-out of every page added before it.
        if(_page != null)
        {
            TransitionData transition = new TransitionData(_page);
            transition.Initialized();
            pagesList.Add(transition);
        }
    }

    #endregion Public

    #region Private

    // Initialization of the system
    private void Initialization()
    {
        pagesList = new List<TransitionData>();
    }

    // Change the current Page
    private void SetCurrentPage(GameObject _page)
    {
        currentPage = _page;
    }

    // Update all elements of the page
    private void UpdatePages()
    {
        // Iterates backwards because UpdateOutTransition may remove the entry at i. Going downward
        // keeps the indices still to visit valid.
        for (int i = pagesList.Count - 1; i >= 0; i--)
        {
            // An entry whose prefab lacked a TransitionV2 stays in the list but is never updated
            // or removed here.
            if(pagesList[i].transitionInitialized == true)
            {
                // Update in-transition : Page entering
                if (pagesList[i].gameObject == currentPage && pagesList[i].isTransitionFinish == false && pagesList[i].fadeInUpdateTimer >= pagesList[i].fadeInTimer)
                {
                    // fadeInTimer is a delay. The page stays at alpha 0 until fadeInUpdateTimer
                    // reaches it, then fades in each frame until isTransitionFinish is set.
                    UpdateInTransition(i);
                }
                else if(pagesList[i].gameObject == currentPage && pagesList[i].isTransitionFinish == false && pagesList[i].fadeInUpdateTimer < pagesList[i].fadeInTimer)
                {
                    // The delays count scaled time, while the fades use unscaled time. A time
                    // scale of 0 therefore holds a pending delay but not a running fade.
                    pagesList[i].fadeInUpdateTimer += Time.deltaTime;
                }

                // Update out-transition : Page exiting
                if (pagesList[i].gameObject != currentPage && pagesList[i].fadeOutUpdateTimer >= pagesList[i].fadeOutTimer)
                {
                    // fadeOutTimer likewise delays the fade-out. It only counts while the page is
                    // not current.
                    UpdateOutTransition(i);
                }
                else if (pagesList[i].gameObject != currentPage && pagesList[i].fadeOutUpdateTimer < pagesList[i].fadeOutTimer)
                {
                    pagesList[i].fadeOutUpdateTimer += Time.deltaTime;
                }
            }
        }
    }

    // Update the Out-Transition of a page
    private void UpdateOutTransition(int _index)
    {
        // Fade the page to alpha = 0

        if (pagesList[_index].outTransitionType == TransitionV2.OutTransitionType.FadeInstant)
        {
            // FadeInstant drops alpha to 0 at once, so the page is destroyed in this same call.
            pagesList[_index].pageAlpha = 0;
        }
        else
        {
            // Example: an outFadeSpeed of 2 empties a fully visible page in about 0.5 seconds,
            // whatever Time.timeScale is.
            pagesList[_index].pageAlpha -= pagesList[_index].outFadeSpeed * Time.unscaledDeltaTime;
        }

        // When the page is faded enough to not be seen
        if (pagesList[_index].pageAlpha <= 0)
        {

            // Destroy the page
            Destroy(pagesList[_index].gameObject);
            // After RemoveAt, _index no longer refers to this page, so nothing after this in the
            // branch may use pagesList[_index].
            pagesList.RemoveAt(_index);
        }
        // If the page still be seen
        else
        {
            // Change alpha value of every text element of the page
            foreach (Text txt in pagesList[_index].txts)
            {
                txt.color = new Vector4(txt.color.r, txt.color.g, txt.color.b, pagesList[_index].pageAlpha);
            }

            // Change alpha value of every image element of the page
            foreach (Image img in pagesList[_index].images)
            {
                img.color = new Vector4(img.color.r, img.color.g, img.color.b, pagesList[_index].pageAlpha);
            }

            pagesList[_index].isTransitionFinish = false;
        }
    }

    // Update the In-Transition of a page
    private void UpdateInTransition(int _index)
    {
        if(pagesList[_index].images == null && pagesList[_index].txts == null)
        {
            RectTransform rect = pagesList[_index].gameObject.GetComponent<RectTransform>();
            pagesList[_index].txts = rect.GetComponentsInChildren<Text>();
            pagesList[_index].images = rect.GetComponentsInChildren<Image>();

            // Change alpha value of every text element of the page
            foreach (Text txt in pagesList[_index].txts)
            {
                txt.color = new Vector4(txt.color.r, txt.color.g, txt.color.b, pagesList[_index].pageAlpha);
            }

            // Change alpha value of every image element of the page
            foreach (Image img in pagesList[_index].images)
            {
                img.color = new Vector4(img.color.r, img.color.g, img.color.b, pagesList[_index].pageAlpha);
            }
        }

        // Fade the page to alpha = 1
        if (pagesList[_index].inTransitionType == TransitionV2.InTransitionType.FadeInstant)
        {
            pagesList[_index].pageAlpha = 1;
        }
        else
        {
            // Example: an inFadeSpeed of 2 brings a page from 0 to full alpha in about 0.5 seconds
            // of unscaled time.
            pagesList[_index].pageAlpha += pagesList[_index].inFadeSpeed * Time.unscaledDeltaTime;
        }

        // When the page is faded enough to be seen entirely
        if (pagesList[_index].pageAlpha >= 1)
        {
            // Clamped so that an overshoot such as 1.03 is written to the elements as exactly 1.
            pagesList[_index].pageAlpha = 1;

            // Forced the alpha pase to the fixed maximum value
            foreach (Text txt in pagesList[_index].txts)
            {
                txt.color = new Vector4(txt.color.r, txt.color.g, txt.color.b, pagesList[_index].pageAlpha);
            }

            // Forced the alpha pase to the fixed maximum value
            foreach (Image img in pagesList[_index].images)
            {
                img.color = new Vector4(img.color.r, img.color.g, img.color.b, pagesList[_index].pageAlpha);
            }

            // Once finished, the page gets no further fade-in updates while it stays current.
            pagesList[_index].isTransitionFinish = true;
        }
        // If the page is still not enough visible
        else
        {
            // Change alpha value of every text element of the page
            foreach (Text txt in pagesList[_index].txts)
            {
                txt.color = new Vector4(txt.color.r, txt.color.g, txt.color.b, pagesList[_index].pageAlpha);
            }

            // Change alpha value of every image element of the page
            foreach (Image img in pagesList[_index].images)
            {
                img.color = new Vector4(img.color.r, img.color.g, img.color.b, pagesList[_index].pageAlpha);
            }
        }
    }

    #endregion Private

    #region Castum class

    // For each page, we keep a memory of it's parameters (alpha, gameObject, state of the transition)
    private class TransitionData
    {
        /// <summary>
        /// pageRef is the prefab passed in. gameObject is the copy that is actually shown, faded
        /// and destroyed.
        /// </summary>
        public GameObject pageRef = null;
        public GameObject gameObject = null;

        public Vector3 spawnPosition = Vector3.zero;

        public Text[] txts = null;
        public Image[] images = null;

        public float fadeInTimer;
        public float fadeInUpdateTimer;

        public float fadeOutTimer;
        public float fadeOutUpdateTimer;

        public float outFadeSpeed;
        public float inFadeSpeed;

        public float pageAlpha;

        public bool transitionInitialized = false;
        public bool isTransitionFinish = false;

        public TransitionV2.OutTransitionType outTransitionType;
        public TransitionV2.InTransitionType inTransitionType;


        // TransitionData initialization method
        public TransitionData()
        {
        }

        // TransitionData constructor
        public TransitionData(GameObject _pageRef)
        {
            pageRef = _pageRef;
        }

        // Initialization of the element that need to be charged
        public void Initialized()
        {
            if (pageRef != null)
            {
                // Create a copy of the prefab of the new page
                gameObject = GameObject.Instantiate(pageRef);

                // Initialization of his transform
                RectTransform pageTransform = gameObject.GetComponent<RectTransform>();

                // Initialization of his transition script
                TransitionV2 transitionScript = pageRef.GetComponent<TransitionV2>();

                // Verification of the existence og the transition script on the page
                if (transitionScript == null)
                {
                    Debug.LogError("Manque un script Transition (V2) sur la page !");
                    transitionInitialized = false;
                    return;
                }

                // Place the gameObject at the spawn good position
                pageTransform.transform.SetParent(PageTransition.instance.parenty);
                pageTransform.transform.localScale = Vector3.one;
                // Giving offsetMin and offsetMax the same value keeps the page the size of its
                // anchor rectangle and shifts it by the spawn position.
                pageTransform.offsetMax = new Vector2(transitionScript.GetSpawnPosition().x, transitionScript.GetSpawnPosition().y);
                pageTransform.offsetMin = new Vector2(transitionScript.GetSpawnPosition().x, transitionScript.GetSpawnPosition().y);

                // Initialization of transition style of the page
                outTransitionType = transitionScript.GetOutTransitionType();
                inTransitionType = transitionScript.GetInTransitionType();

                // Initialization of the text list of the page
                txts = pageTransform.GetComponentsInChildren<Text>();
                images = pageTransform.GetComponentsInChildren<Image>();

                // Start to put the page invisible
                pageAlpha = 0;

                // Initialization of the transition timer of the page
                fadeInTimer = transitionScript.GetFadeInTimer();
                fadeOutTimer = transitionScript.GetFadeOutTimer();

                // Initialization of the fade speed (in & out) of the page
                outFadeSpeed = transitionScript.GetFadeOutSpeed();
                inFadeSpeed = transitionScript.GetFadeInSpeed();

                // Hide each element of the page
                foreach (Text txt in txts)
                {
                    txt.color = new Vector4(txt.color.r, txt.color.g, txt.color.b, pageAlpha);
                }

                foreach (Image img in images)
                {
                    img.color = new Vector4(img.color.r, img.color.g, img.color.b, pageAlpha);
                }
                
                // The initialization is a big success
                transitionInitialized = true;


                // Set the new Page as : current
                PageTransition.Instance.SetCurrentPage(gameObject);
            }
            else
            {
                Debug.LogError("Vous tentez d'acceder à un gameObject null dans l'initialisation d'une transition !");
            }
        }
    }

    #endregion Castum class
}
