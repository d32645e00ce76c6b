/*
 * Serves as the root of the app and drives its startup. Static fields hold the current
 * application, navigation, media player and options for use anywhere. Awake counts the launch,
 * hides every child page, optionally spawns a splash screen, builds the notification list and
 * lowers quality on narrow screens. Start creates the loading page, fetches news, and calls
 * OnAppStarted either at once or after the splash screen has hidden; OnAppStarted then builds the
 * NavigationController on StartPage and shows the notification popups. Analytics sessions start in
 * Start and on resume, and end on pause and on quit.
 */
using Assets.CyneTec.Unity3D.CheckForFull;
using Assets.CyneTec.Unity3D.LocalStorage;
using Assets.CyneTec.Unity3D.Media;
using Assets.CyneTec.Unity3D.MoreGames;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Popup;
using Assets.CyneTec.Unity3D.PromoCode;
using Assets.CyneTec.Unity3D.RateApplication;
using Assets.CyneTec.Unity3D.SplashScreen;
using System.Collections;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Application
{
    public abstract class ApplicationBase : MonoBehaviour
    {
        public enum LoadPage
        {
            Scrolling,
            LoadingPage,
        }

        public enum GoBackType
        {
            DefaultType = 0,
            ChildrenButtonBackType = 1,
            NavigateToType = 2
        }

        public static NavigationController NavigationController;
        public static MediaPlayerBase MediaPlayer;
        public static OptionsProviderBase Options;
        /// <summary>
        /// This static setting is shared by every page, while LoadTypeBase is set per instance in
        /// the inspector.
        /// </summary>
        public static LoadPage NavigateToLoadingType = LoadPage.LoadingPage;
        public static ApplicationBase Current;

        public LoadPage LoadTypeBase = LoadPage.Scrolling;
        public GoBackType GoBackLoadType = GoBackType.DefaultType;
        public string ShortName;
        public string BuildName;
        public bool IsFullVersion;
        public bool ShowPromotion;
        public bool UseActivationCode;
        public GameObject StartPage;
        public static GameObject Loading;
        public GameObject LoadingSplashScreenPrefab;
        public GameObject ChildLockPrefab;
        public GameObject MoreGamesPrefab;
        public GameObject ImagePopUpPrefab;
        public GameObject InputPopUpPrefab;
        public GameObject PopUpPrefab;
        public GameObject SettingsPrefab;
        public string NewsUrl = "https://notifications.example/Unity/";
        protected string NewsJsonFile = "notification.json";
        public bool NewsNotify = true;
        public bool RateAppNotify = true;
        public bool ShowExternalLinks = true;
        public bool ShowSplashScreen;
        public GameObject SplashScreenPrefab;
        protected SplashScreenPage SplashScreen;
        protected PageBase[] _allPages;
        public NotifyManager NotifyManager;
        [HideInInspector]
        public bool BackNavigationByEscape = true;
        [HideInInspector]
        public string CustomAnalyticsId;

        protected ApplicationBase()
        {
        }

        /// <summary>
        /// Awake reads Options and Current, so both must be set before it runs. Passing true to
        /// GetComponentsInChildren also finds inactive pages, so every page starts hidden until
        /// navigation shows one.
        /// </summary>
        protected virtual void Awake()
        {
            Options.LaunchCount++;
            _allPages = gameObject.GetComponentsInChildren<PageBase>(true);
            foreach (var page in _allPages)
            {
                page.gameObject.SetActive(false);
            }
            
            if (ShowSplashScreen)
            {
                // The handler is attached before OnSplashScreenStarted starts hiding the splash,
                // so the hide event is not missed. It leads to OnAppStarted.
                SplashScreen = NGUITools.AddChild(gameObject, ApplicationBase.Current.SplashScreenPrefab).GetComponent<SplashScreenPage>();
                SplashScreen.StartHideEvent += OnFinishHideSplashScreen;
                OnSplashScreenStarted();
            }
            // The manager is filled and initialized here in Awake, so it exists before
            // OnAppStarted calls ShowPopUps.
            InitNotifySystem();
            // On screens 800 pixels wide or narrower, the quality level drops by one step.
            if (Screen.width <= 800)
            {
                QualitySettings.DecreaseLevel();
            }
        }

        protected virtual void Start()
        {
            if (LoadingSplashScreenPrefab != null)
            {
                // The loading page is stored in a static field, parented under this object and
                // reset to unit scale.
                Loading = Instantiate(LoadingSplashScreenPrefab);
                Loading.transform.parent = transform;
                Loading.name = "Loading Page";
                Loading.transform.localScale = Vector3.one;
            }

            if (NewsNotify)
            {
                // The address joins NewsUrl, BuildName, ShortName and NewsJsonFile with '/'
                // between each part. For build "B" and short name "S", it ends in
                // "/B/S/notification.json".
                StartCoroutine(NewsHelper.Instance.FetchNotification(NewsUrl + '/' + BuildName + '/' + ShortName + '/' + NewsJsonFile, this));
            }
            
            // With a splash screen, OnAppStarted waits for the splash hide event instead of
            // running here.
            if (!ShowSplashScreen)
            {
                OnAppStarted();
            }
            InitAnalytics();
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnDisable()
        {
        }

        /// <summary>
        /// A pause ends the analytics session, and a resume starts a new one.
        /// </summary>
        protected virtual void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                StopAnalyticsSession();
            }
            else
            {
                InitAnalytics();
            }
        }

        protected virtual void OnApplicationQuit()
        {
            // The session-continue window is set to 1 ms before the session ends, so a later
            // launch is not counted as part of this session.
            FlurryAgent.Instance.setContinueSessionMillis(1);
            StopAnalyticsSession();
        }

        protected virtual void OnDestroy()
        {
        }

        private void InitNotifySystem()
        {
            NotifyManager = new NotifyManager();
            FillNotifies();
            NotifyManager.Init();
        }

        /// <summary>
        /// This is virtual so that subclasses can change the list before NotifyManager.Init runs.
        /// Priorities run from 4 down to 1. A free build always gets the required full-version
        /// check. Activation is only required for a full build that uses activation codes and is
        /// not yet activated. The news entry is the same NewsHelper singleton that Start uses to
        /// fetch notifications.
        /// </summary>
        protected virtual void FillNotifies()
        {
            if (!IsFullVersion)
            {
                NotifyManager.Notifies.Add(new CheckForFullHelper { Priority = 4, Status = NotifyStatus.Required });
            }
            if (IsFullVersion && UseActivationCode && !Options.IsActivated)
            {
                NotifyManager.Notifies.Add(new ActivationHelper { Priority = 3, Status = NotifyStatus.Required });
            }
            if (NewsNotify)
            {
                NewsHelper.Instance.Priority = 2;
                NewsHelper.Instance.Status = NotifyStatus.Optional;
                NotifyManager.Notifies.Add(NewsHelper.Instance);
            }
            if (RateAppNotify)
            {
                NotifyManager.Notifies.Add(new RateThisAppHelper { Priority = 1, Status = NotifyStatus.Optional });
            }
        }

        protected virtual void InitAnalytics()
        {
            Debug.Log("################## Start Analytics Session");
            // A non-empty CustomAnalyticsId replaces the id from AppData.
            if (string.IsNullOrEmpty(CustomAnalyticsId))
            {
                FlurryAgent.Instance.onStartSession(AppData.GetAnalyticsId());
            }
            else
            {
                FlurryAgent.Instance.onStartSession(CustomAnalyticsId);
            }
        }

        protected virtual void StopAnalyticsSession()
        {
            Debug.Log("################## Stop Analytics Session");
            FlurryAgent.Instance.onEndSession();
        }

        protected virtual void OnFinishHideSplashScreen()
        {
            OnAppStarted();
        }

        protected virtual void OnAppStarted()
        {
            NavigationController = new NavigationController(StartPage.GetComponent<PageBase>());
            NotifyManager.ShowPopUps();
        }

        protected virtual void OnSplashScreenStarted()
        {
            SplashScreen.StartHide();
        }

        public virtual void Log(string text)
        {
            NGUIDebug.Log(text);
        }

        public void BackgroundLoadImage(string imageUrl, System.Action<Texture> action)
        {
            StartCoroutine(LoadImage(imageUrl, action));
        }

        /// <summary>
        /// The coroutine runs on this component and yields until the request completes. It then
        /// passes loader.texture to the callback; when no callback is given, it only logs a
        /// message.
        /// </summary>
        private IEnumerator LoadImage(string imageUrl, System.Action<Texture> action)
        {
            WWW loader = new WWW(imageUrl);
            yield return loader;
            if (action != null)
            {
                action(loader.texture);
            }
            else
            {
                Debug.Log("News: Can not download image!!");
            }
        }
    }
}
