using System;
using System.Collections;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using ELRERIA.Firebase;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene's controller, kept across scenes. At start it logs the app start and internet
/// check, waits until the static game data is read (the login and the data download run through
/// GameSparksManager and UserDatabaseController), then starts the tutorial for a new player or
/// opens the menu. It also loads scenes behind its loading screen, locks the screen while a server
/// request is pending, and shows the maintenance notice.
/// </summary>
public class LoadingController : Singleton<LoadingController>
{
    /// <summary>Name of the static data file in the persistent data folder.</summary>
    private const string DataFileName = "data0.dat";

    /// <summary>Blocks all touches while a request is waiting for its reply.</summary>
    public GameObject LockScene;
    /// <summary>Number of loading tips (terms TxtLoadingTip1..N).</summary>
    public int tipNumber = 5;
    public GameObject LoadingPanel;
    public LanguageTextMeshProUGUIManager TipText;
    public LanguageTextMeshProUGUIManager StatusText;

    [SerializeField] private string downloadTerm = "loading_download";
    [SerializeField] private string almostDoneTerm = "loading_almost_done";
    [SerializeField] private string maintainTitleTerm = "maintain_title";
    [SerializeField] private string maintainDescriptionTerm = "maintain_description";

    private float _startTime;

    protected override void Awake()
    {
        // Scenes after the first one use this object (loading screen, lock, canvas camera).
        if (CheckInstance())
            DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // "first_start" is set once the static data has been read the first time.
        BeCastleAnalytics.isFirstStart = PlayerPrefs.GetInt("first_start") == 0;
        BeCastleAnalytics.SetScreenNameLoading();
        if (BeCastleAnalytics.isFirstStart)
            BeCastleAnalytics.LogFirstSplashOpen();
        else
            BeCastleAnalytics.LogSplashOpen();
        BeCastleAnalytics.LogAppStart();

        _startTime = Time.time;
        LoadingPanel.SetActive(true);
        ShowTip();

        NetworkReachability reachability = Application.internetReachability;
        bool isOnline = reachability != NetworkReachability.NotReachable;
        BeCastleAnalytics.LogCheckInternet(isOnline ? 1 : 0, reachability.ToString());
        if (!isOnline)
        {
            int firebaseStatus = FireBaseManager.Instance != null ? FireBaseManager.Instance.StatusFirebase : 0;
            if (BeCastleAnalytics.isFirstStart)
                BeCastleAnalytics.LogFirstSplashFaild(0, Config.GetOPCurrentBranch(), firebaseStatus, Config.GameSparkAvailable ? 1 : 0);
            else
                BeCastleAnalytics.LogSplashFaild(0, Config.GetOPCurrentBranch(), firebaseStatus, Config.GameSparkAvailable ? 1 : 0);
        }

        StartCoroutine(StartGameWhenDataReady());
    }

    private IEnumerator StartGameWhenDataReady()
    {
        while (!StaticDatagame.InitDataDone)
            yield return null;

        int waitingTime = (int)(Time.time - _startTime);
        if (BeCastleAnalytics.isFirstStart)
            BeCastleAnalytics.LogFirstSplashSuccess(waitingTime, Config.GetOPCurrentBranch());
        else
            BeCastleAnalytics.LogSplashSuccess(waitingTime, Config.GetOPCurrentBranch());

        // Until the tutorial is marked complete on this device, the tutorial controller decides from
        // the profile whether the tutorial runs or resumes, and loads the next scene itself. Once it
        // is complete the tutorial data is not read (Config.GenerateData) and the menu opens.
        TutorialController tutorial = Singleton<TutorialController>.Instance;
        if (tutorial != null && PlayerPrefs.GetInt(Config.TUTORIAL_COMPLETE) == 0)
        {
            tutorial.CheckData();
            yield break;
        }
        if (tutorial != null)
            tutorial.Finish();
        LoadHomeScene();
    }

    /// <summary>Logs in with this device (the server answers through ClientReceive.AuthenticationResponse).</summary>
    public void GameSparksAuth()
    {
        BeCastleAnalytics.LogAuthentication();
        // No display name: the player chooses one in the tutorial.
        ClientRequest.DeviceAuthenticationRequest("");
    }

    public bool IsMaintain()
    {
        return Config.GetMaintainBranch() == Config.MAINTAIN_PRODUCTION ? Config.RemoteConfig.MAINTAIN_PRODUCTION : Config.RemoteConfig.MAINTAIN_DEVELOP;
    }

    /// <summary>Shows the maintenance notice (with its end time) when the server is under maintenance.</summary>
    public void CheckMaintain()
    {
        bool isMaintain = IsMaintain();
        string time = (Config.GetMaintainTimeBranch() == Config.MAINTAIN_TIME_PRODUCTION ? Config.RemoteConfig.MAINTAIN_TIME_PRODUCTION : Config.RemoteConfig.MAINTAIN_TIME_DEVELOP) ?? "";
        BeCastleAnalytics.LogCheckMaintain(isMaintain ? 1 : 0, time);
        if (!isMaintain)
            return;

        Singleton<PopupImagniationController>.Instance.ShowMessage(maintainTitleTerm, maintainDescriptionTerm, new[] { time }, StaticDatagame.KeyLanguageOk,
            Singleton<Gamemanager>.Instance.RootCanvasPopup, () => Singleton<PopupImagniationController>.Instance.HideRoot());
    }

    /// <summary>
    /// Downloads the static game data from url, stores it as data0.dat with the branch and version it belongs to, and reads it.
    /// </summary>
    public void DownloadData(long size, string url)
    {
        BeCastleAnalytics.LogDownloadStart((int)size);
        ObservableWWW.Get(url).Subscribe(text =>
        {
            Config.data = text;
            UltiGenerics.SavePersident(DataFileName, Config.data);
            Config.SetOPCurrentDatabase(Config.GetBranch());
            Config.SetOPCurrentBranch(UserDatabaseController.GetCurrentVersion());
            ObscuredPrefs.Save();
            BeCastleAnalytics.LogDownloadSuccess();
            showAlmostDone();
            Config.ReadDatabase();
        }, error => BeCastleAnalytics.LogDownloadFail());
    }

    public void ShowdownloadTxt()
    {
        StatusText.SetTerm(downloadTerm);
    }

    public void showAlmostDone()
    {
        StatusText.SetTerm(almostDoneTerm);
    }

    public void ActiveLockScene(bool active)
    {
        LockScene.SetActive(active);
    }

    public void LoadHomeScene()
    {
        LoadLevel(StaticDatagame.GetNameSceneMenu());
    }

    /// <summary>The tutorial battle, straight from the start (the menu, which readies Gamemanager, has not run).</summary>
    public void LoadBattle()
    {
        Singleton<Gamemanager>.Instance.Initialization();
        Singleton<Gamemanager>.Instance.StartBattleType(GAMEPLAY_TYPE.TUTORIAL);
    }

    /// <summary>Loads the scene behind the loading screen, which hides once the scene is loaded.</summary>
    public void LoadLevel(string name)
    {
        LoadingPanel.SetActive(true);
        ShowTip();
        StartCoroutine(Load(name));
    }

    /// <summary>
    /// After the no-internet notice: shows the loading screen and, in the menu or a battle, goes
    /// back to the menu once the server is reachable again. During start-up the start continues by
    /// itself when the server comes back.
    /// </summary>
    public void ShowLoadingWhenDisconnect()
    {
        LoadingPanel.SetActive(true);
        ShowTip();
        string scene = SceneManager.GetActiveScene().name;
        if (scene == StaticDatagame.GetNameSceneMenu() || scene == StaticDatagame.GetNameSceneGamePlay())
            StartCoroutine(LoadHomeWhenConnected());
    }

    private IEnumerator LoadHomeWhenConnected()
    {
        while (!Config.GameSparkAvailable)
            yield return null;
        LoadHomeScene();
    }

    private IEnumerator Load(string name)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(name);
        while (!operation.isDone)
            yield return null;
        LoadingPanel.SetActive(false);
    }

    private void ShowTip()
    {
        TipText.SetTerm("TxtLoadingTip" + UnityEngine.Random.Range(1, tipNumber + 1));
    }
}
