/*
 * Runs the game's state machine as a singleton reached through st, and drives the other singletons
 * (UIManager, SoundManager, JumpPlayer, the spawners, AchievementManager) at each transition. A
 * run goes MainMenuToReady, then after a one-second countdown in Update to ReadyToPlay, then
 * PlayToPlayEnd, and back to the menu through PlayEndToMainMenu or, from Pause, PauseToMainMenu.
 * Both returns despawn pooled objects before InitConst resets the run. Score, coins and play time
 * build up in fields that UIManager reads after that reset. Coin total, high score and launch
 * count persist through PlayerPrefs, and Android-only features are calls on the current activity
 * object, guarded by the platform and IsUnityBuild.
 */
using UnityEngine;

/// <summary>
/// Update, LateUpdate and SetPause all branch on the current value in systemState, so a new state
/// needs handling in each of them.
/// </summary>
public enum SystemState { MainMenu, Ready, Play, PlayEnd, Pause }

/// <summary>
/// 전체 시스템 관리
/// </summary>
public class SystemManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until that Awake has run; other classes reach this manager only
    /// through it.
    /// </summary>
    public static SystemManager st;

    public SystemState systemState;

    public Camera UICamera;

    public Transform transScrollObject;
    public Transform transBgSkyRoot;
    public Transform transBgSideRoot;

    public static float screenWidth;
    public static float screenHeight;

    /// <summary>
    /// These are world units: width is fixed at 2 (half 1) and height follows the aspect ratio,
    /// e.g. a 720x1280 screen gives winHalfHeight 1.777… and winHeight 3.555….
    /// </summary>
    public static float winHalfWidth;
    public static float winWidth;

    public static float winHalfHeight;
    public static float winHeight;
    [HideInInspector]
    public Transform transMainCam;

    public bool isGpgsLoggedIn;

    /// <summary>
    /// Scratch vector for position edits, because Transform.position returns a copy that has to be
    /// assigned back.
    /// </summary>
    private Vector3 vecTemp = Vector3.zero;
    /// <summary>
    /// Shared timer: set to 1 and counted down during Ready, set to 0 and counted up during
    /// PlayEnd, and held at -1 once PlayEnd's fade has fired.
    /// </summary>
    private float timerState = 0f;
    [HideInInspector]
    public int highScore = 0;
    /// <summary>
    /// Running score kept as a float; every display, comparison and save truncates it with (int).
    /// </summary>
    [HideInInspector]
    public float fscore;
    /// <summary>
    /// Score of the previous run, copied from fscore by InitConst just before fscore is zeroed.
    /// </summary>
    [HideInInspector]
    public int lastScore;
    [HideInInspector]
    public float scoreRate = 7f;
    private float deltaDp = 0f;

    [HideInInspector]
    public float scoreHeight = 0f;

    [HideInInspector]
    public int curStarNum = 0; // 캐릭터가 먹은 코인 수
    [HideInInspector]
    public int totalStarNum = 0;

    [HideInInspector]
    public float curDeadPosY = 0f;
    [HideInInspector]
    public float startDeadPosY = 0f;
    [HideInInspector]
    public float curObjectVisiblePosY = 0f;

    /// <summary>
    /// Latch that stops the ground check in Update once the ground has been hidden; both returns to
    /// the main menu clear it.
    /// </summary>
    private bool bHideLand = false;

    public GameObject[] goLandObjects;

    public tk2dSpriteAnimator animHole;

    public FadeInOutSprite scriptFadeInOutSprite;
    public DisplayNumber scriptDisplayNumberScore;
    public DisplayScoreEffect scriptDisplayScoreEffect;

    public JG_BgObjectSpawner scriptBgObjectSpawner1;

    public JG_BGLayerVerticalMove[] scriptsBgLayer_Sky;
    public JG_BGLayerVerticalMove[] scriptsBgLayer_Side;

    public DisplayNumber scriptDN_TotalCoinNumOnShop;
    public DisplayNumber scriptDN_CurCoinNum;
    public DisplayScoreEffect scriptDSE_CurCoinNum;

    public ShowTilt scriptShowTilt;

    public TransScaleUpDown scriptTSU_ShopButton;

    private float scrollBaseSpeed = 1f; // 배경 스크롤 속도
    [HideInInspector]
    public float curScrollSpeed;
    public float timerPlay;
    private float acumPlayTime = 0f;
    /// <summary>
    /// Sum of finished run scores since an interstitial was last armed; it is reset only when
    /// PlayEndToMainMenu arms one.
    /// </summary>
    private int accumScore = 0;

    /// <summary>
    /// Makes requestAdView go out at most once per session, on the first PlayToPlayEnd.
    /// </summary>
    private bool isAdviewRequested = false;
    private float lastGCCollectTime = 0f;

    public static float zoomOutSize = 1.07f;

    public bool IsShopTestVersion = false;
    public bool IsUnityBuild = false; // 연동되어 있지 않은 언니티 테스트용 빌드

    #region UPDATE_TIME

    // 화면 갱신 주기
    public float updateTime = 0.02f;
    // 마지막으로 화면을 갱신한 시각
    private float lastUpdateTime = 0f;

    #endregion UPDATE_TIME

    /// <summary>
    /// Set by UI button handlers and cleared at the end of LateUpdate, so it lasts only for the
    /// frame in which a button was touched; ButtonPlayClicked ignores its tap while the flag is
    /// set.
    /// </summary>
    [HideInInspector]
    public bool anyButtonDown = false;

    /// <summary>
    /// Counted up only in PlayEndToMainMenu, so runs left through PauseToMainMenu don't count
    /// toward ads, the tilt hint or the rate dialog.
    /// </summary>
    private int countPlayNum = 0; // 이걸 높이면 높일수록 상점 프로모션을 유도하기 좋고
                                  // 광고 횟수를 낮출수 있으면 CPM 은 높아지지만 광고 횟수가 줄어 광고 수익은 줄어들 수 있다.
                                  // 현재는 2로 되어 있으니, 2경기에 한번꼴로 광고 배너가 나온다.

    private AndroidJavaObject jo;

    /// <summary>
    /// Armed in PlayEndToMainMenu and consumed by the next Play tap, which then shows the
    /// interstitial instead of starting a run.
    /// </summary>
    private bool bShowInterstitial = false;

    private float pauseStartTime = 0f;

    /// <summary>
    /// Lets Escape in the main menu close the shop instead of opening the quit dialog.
    /// </summary>
    private bool isOpenShop = false;

    /// <summary>
    /// Builds the world frame before any Start runs. Both orthographic cameras get half the
    /// height-to-width ratio as their size, which makes the visible width exactly 2 units: size
    /// 1.777 at aspect 0.5625 gives 2 × 1.777 × 0.5625 = 2.
    /// </summary>
    private void Awake()
    {
        st = this;

        screenWidth = Screen.width;
        screenHeight = Screen.height;

        // 항상 가로 2.0
        winHalfWidth = 1f;
        winWidth = winHalfWidth * 2f;

        // 세로는 정비율
        winHalfHeight = (float)Screen.height / (float)Screen.width;
        winHeight = winHalfHeight * 2f;

        Camera.main.orthographicSize = winHalfHeight;
        UICamera.orthographicSize = winHalfHeight;

        transMainCam = Camera.main.transform.parent;

        // Raising the camera rig by half the view height puts the bottom edge of the view at y =
        // 0. This position is saved in startPosMainCam so each return to the menu can restore it.
        vecTemp = transMainCam.position;
        vecTemp.y = winHalfHeight;
        transMainCam.position = vecTemp;
        startPosMainCam = transMainCam.position;

        // The UI camera uses the same height but sits at x = 10, apart from the game world.
        vecTemp.x = 10;
        UICamera.transform.position = vecTemp;

        vecTemp = transBgSkyRoot.localPosition;
        vecTemp.y = -winHalfHeight;
        transBgSkyRoot.localPosition = vecTemp;

        vecTemp = transBgSideRoot.localPosition;
        vecTemp.y = -winHalfHeight;
        transBgSideRoot.localPosition = vecTemp;

        useGUILayout = false;

        // Loaded here so that Start can show totalStarNum in the shop and, on a shop test build,
        // overwrite it.
        LoadHighScore();
        LoadTotalStarNum();

        // 씬끼리 넘어가면서 모든 코드를 유지
        GameObject[] gos = FindSceneObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject go in gos)
        {
            DontDestroyOnLoad(go);
        }
    }

    void Start()
    {
        // jo stays null on other platforms; every later native call repeats the Android check
        // before it uses jo.
        if(Application.platform == RuntimePlatform.Android)
            jo = (new AndroidJavaClass("com.unity3d.player.UnityPlayer")).GetStatic<AndroidJavaObject>("currentActivity");

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // 샾텟인 경우에만 코인 1000000개 지급
        if (IsShopTestVersion && PlayerPrefs.GetInt("PlayNum") == 0)
        {
            // PlayNum is incremented later, in ProcessRatingApp, so a shop test build makes this
            // grant only while PlayNum is still zero, that is, on the first launch.
            totalStarNum = 1000000;
            SaveTotalStarNum(totalStarNum);
        }

        scriptDN_TotalCoinNumOnShop.SetNumber(totalStarNum);

        // 처음 초기화 함수 (이걸 해주지 않으면 디버그로 재시작하자마자 플레이를 했을 경우
        // timeScale 이 0 이다.)
        InitConst();

        // Applies the spawn-time band that matches the current timerPlay; SetValanceMinMax lists
        // the bands.
        SetValanceMinMax();

        // Without a loading scene object the main menu is entered directly. The Invoke delay runs
        // it on a later frame, after the other objects' Start calls.
        if(GameObject.FindGameObjectWithTag("LoadingScene") == null)
        {
            Invoke("SetLoadingToMainMenu", 0.01f);
        }
    }

    /// <summary>
    /// Enters the main menu at half BGM volume and counts this entry toward the rate dialog through
    /// ProcessRatingApp.
    /// </summary>
    public void SetLoadingToMainMenu()
    {
        systemState = SystemState.MainMenu;

        SoundManager.st.BGM.Play();
        SoundManager.st.SetBgmVolume(0.5f);

        UIManager.st.LoadingToMainMenu();
        scriptFadeInOutSprite.SetFadeOutFromLoading();

        ProcessRatingApp();
    }

    /// <summary>
    /// 상수 초기화 
    /// </summary>
    void InitConst()
    {
        // lastScore must be copied before fscore is zeroed. UIManager.PlayEndToMainMenu reads it
        // after this reset to fill the result panel, and PlayEndToMainMenu adds it to accumScore.
        lastScore = (int)fscore;
        fscore = 0f;

        scoreHeight = 0f;

        startDeadPosY = -0.78125f;
        curDeadPosY = startDeadPosY;

        curStarNum = 0;
        scriptDN_CurCoinNum.SetNumber(curStarNum);
    }

    void Update()
    {
        if (systemState == SystemState.Play)
        {
            // timerPlay advances in scaled time, so it stops while SetPause holds timeScale at 0.
            timerPlay += Time.deltaTime;

            if (IsSocialLoggedIn())
            {
                // Only the highest tier reached is reported, and it is reported every frame; at
                // 250 s, for example, only Process200Seconds is called.
                if (timerPlay >= 500)
                    AchievementManager.st.Process500Seconds();
                else if (timerPlay >= 400)
                    AchievementManager.st.Process400Seconds();
                else if (timerPlay >= 300)
                    AchievementManager.st.Process300Seconds();
                else if (timerPlay >= 200)
                    AchievementManager.st.Process200Seconds();
                else if (timerPlay >= 100)
                    AchievementManager.st.Process100Seconds();
                else if (timerPlay >= 60)
                    AchievementManager.st.Process60Seconds();

                // Score works the same way: at 320000 only ProcessScore30 is called.
                if (fscore >= 500000)
                    AchievementManager.st.ProcessScore50();
                else if (fscore >= 450000)
                    AchievementManager.st.ProcessScore45();
                else if (fscore >= 400000)
                    AchievementManager.st.ProcessScore40();
                else if (fscore >= 350000)
                    AchievementManager.st.ProcessScore35();
                else if (fscore >= 300000)
                    AchievementManager.st.ProcessScore30();
                else if (fscore >= 250000)
                    AchievementManager.st.ProcessScore25();
                else if (fscore >= 200000)
                    AchievementManager.st.ProcessScore20();
                else if (fscore >= 150000)
                    AchievementManager.st.ProcessScore15();
                else if (fscore >= 100000)
                    AchievementManager.st.ProcessScore10();
            }

            // 화면 갱신 주기를 체크한다.
            if (Time.time - lastUpdateTime < updateTime)
            {
                // Everything below runs at most once per updateTime. With 0.02 that is about 50
                // refreshes a second, however high the frame rate.
                return;
            }

            // 화면 갱신 시각 변경
            lastUpdateTime = Time.time;

            scriptDisplayNumberScore.SetNumber((int)fscore);

            if (!bHideLand)
            {
                // The ground is deactivated once it has scrolled below y = -2, and bHideLand stops
                // this check until a return to the menu reactivates the ground.
                if (goLandObjects[0].transform.position.y < -2f)
                {
                    bHideLand = true; // 더 이상 안숨기도록.. 내려갔는데 다시 위로 올라오면 안되기 때문에...
                    goLandObjects[0].active = false; // 땅을 비활성시켜서 카메라에 영향을 주지 않도록 한다
                }
            }
        }

        else if (systemState == SystemState.PlayEnd)
        {
            // The -1 sentinel stops the timer, so the fade-in starts exactly once, about one
            // second after the run ended.
            if (timerState != -1f)
            {
                timerState += Time.deltaTime;
            }

            if (timerState > 1f)
            {
                timerState = -1f;
                scriptFadeInOutSprite.SetFadeIn();
            }
        }

        else if (systemState == SystemState.Ready)
        {
            // MainMenuToReady sets timerState to 1, so play begins after about one second of
            // scaled time.
            timerState -= Time.deltaTime;

            if (timerState < 0)
                ReadyToPlay();
        }
    }

    void LateUpdate()
    {
        // The Android back key arrives as Escape, and it is ignored while a level is loading.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!Application.isLoadingLevel)
            {
                if (systemState == SystemState.MainMenu)
                {
                    // Back acts only while stateMainMenu is 0; while the state 1 set by
                    // UIManager.PlayEndToMainMenu is current, it does nothing.
                    if (UIManager.st.stateMainMenu == 0)
                    {
                        if (isOpenShop)
                        {
                            ShopManager.st.BackButtonClicked();
                        }
                        else
                        {
                            DisplayQuitDialog();
                        }
                    }
                }
                else if (systemState == SystemState.Play)
                {
                    // Back is ignored during the first second of a run.
                    if (timerPlay > 1f)
                        SetPause();
                }
                else if (systemState == SystemState.Pause)
                {
                    SetPause();
                }
                else if (systemState == SystemState.PlayEnd)
                {
                }
            }
        }

        if (systemState == SystemState.MainMenu)
        {
            if (UIManager.st.stateMainMenu == 0)
            {
            }
            else if (UIManager.st.stateMainMenu == 1)
            {

            }
        }

        else if (systemState == SystemState.PlayEnd)
        {
        }

        if (anyButtonDown)
            anyButtonDown = false;
    }

    /// <summary>
    /// Adds to the score and refreshes the counter at once with a scale pulse. It returns its
    /// argument unchanged.
    /// </summary>
    public int AddScore(int plusScore) // 캐릭터 충돌에서 주로 사용
    {
        fscore += plusScore;
        scriptDisplayNumberScore.SetNumber((int)fscore);
        scriptDisplayNumberScore.RunScaleEffect();
        return plusScore;
    }

    /// <summary>
    /// Adds without touching the display; the counter catches up at the next throttled refresh in
    /// Update.
    /// </summary>
    public int AddScoreOnly(int plusScore)
    {
        fscore += plusScore;
        return plusScore;
    }

    /// <summary>
    /// Counts coins for the current run only; PlayEndToMainMenu banks them into totalStarNum.
    /// </summary>
    public void AddStarNum(int plusStarNum) // 동전 충돌에서 사용
    {
        curStarNum += plusStarNum;
        scriptDN_CurCoinNum.RunScaleEffect();
        scriptDN_CurCoinNum.SetNumber(curStarNum);
    }

    /// <summary>
    /// Starts the one-second Ready countdown and hides the banner. On every second run
    /// (countPlayNum odd) it requests an interstitial ahead of time, and PlayEndToMainMenu later
    /// decides whether it is shown.
    /// </summary>
    public void MainMenuToReady()
    {
        systemState = SystemState.Ready;
        timerState = 1f;
        UIManager.st.MainMenuToReady();

        SoundManager.st.SetBgmVolume(1f);

        // 게임 시작시 광고 중지
        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
        {
            jo.Call("setAdViewVisible", 0);

            // 웹뷰가 아니라 일반 AdView 의 테스트 (연속으로 두게의 게임을 하더라도 잘 뜨는지)
            if (countPlayNum % 2 == 1)
                jo.Call("requestInterstitialAd");
        }

        SetUpAnimResources();

        // The tilt hint shows only on the first run of a session.
        if (countPlayNum == 0)
            scriptShowTilt.StartShowTilt();
    }

    /// <summary>
    /// Reached from Update once the Ready countdown drops below zero. Resetting timerPlay restarts
    /// the achievement timing for this run.
    /// </summary>
    public void ReadyToPlay()
    {
        systemState = SystemState.Play;

        timerPlay = 0;

        animHole.Play("Hole_Start");

        SoundManager.st.StartShout.Play();
        SoundManager.st.StartTomb.Play();

        JumpPlayer.st.MainMenuToPlay();
        UIManager.st.ReadyToPlay();
    }

    public void PlayToPlayEnd()
    {
        systemState = SystemState.PlayEnd;
        // Reset to 0 so that Update counts up to the one-second fade-in.
        timerState = 0f;

        if (!isAdviewRequested)
        {
            isAdviewRequested = true;
            if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
                jo.Call("requestAdView");
        }

        // Truncated scores are compared, so a tie with the stored best does not rewrite it.
        if ((int)fscore > highScore)
        {
            SaveHighScore((int)fscore);
        }

        UIManager.st.PlayToPlayEnd();

        if (IsSocialLoggedIn())
        {
            if (timerPlay <= 10)
                AchievementManager.st.ProcessDieIn10Seconds();

            AchievementManager.st.Process1000BC((int)timerPlay);
            AchievementManager.st.Process5000BC((int)timerPlay);
        }


        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
        {
            // Play time is sent in hundredths of a second, e.g. 12.345 s becomes 1234.
            jo.Call("reportScore", (int)fscore, (int)(timerPlay * 100));
        }

        if (IsSocialLoggedIn())
        {
            if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
            {
                jo.Call("GPGSGetHighScores");

                LeaderboardManager.st.isGettingMoreScore = false;
            }
        }
    }

    /// <summary>
    /// 게임 다시 시작
    /// </summary>
    public void PlayEndToMainMenu()
    {
        // Order matters here. Pooled objects are despawned first, then coins are banked and saved,
        // then InitConst moves fscore into lastScore. Only after that does
        // UIManager.PlayEndToMainMenu read lastScore and timerPlay for the result panel.
        systemState = SystemState.MainMenu;

        animHole.Play("Hole_Idle");

        if (scriptShowTilt.gameObject.activeSelf)
            scriptShowTilt.gameObject.SetActive(false);

        // InitConst 이전에 모든 오브젝트들 DeSpawn 을 시켜줘야 함
        // Background 는 SpawnerPool 에 포함되지 않음
        PoolManager.Pools["Pool"].DespawnAll();

        // 코인 10개 먹었을 경우 코인 총 합에 10을 누적
        totalStarNum += curStarNum;
        scriptDN_TotalCoinNumOnShop.SetNumber(totalStarNum);
        SaveTotalStarNum(totalStarNum);

        InitConst();

        DayManager.st.Init();
        RainManager.st.Init();

        JumpPlayer.st.PlayEndToMainMenu();
        CameraICanFly.st.Init();
        bHideLand = false;
        // 땅 다시 활성화
        goLandObjects[0].active = true;

        // 카메라 이동값 초기화 (y축으로만)
        transMainCam.position = startPosMainCam;

        scriptFadeInOutSprite.SetFadeOut();
        StarSpawner.st.Init();
        MeteorSpawner.st.Init();
        LineSpawner.st.Init();
        HeartSpawner.st.Init();

        scriptBgObjectSpawner1.Init();

        foreach (JG_BGLayerVerticalMove bgLayer in scriptsBgLayer_Sky)
            bgLayer.Init();

        UIManager.st.PlayEndToMainMenu();
        scriptDisplayNumberScore.SetNumber(0);

        // 메인 메뉴로 이동시 볼륨 다시 높이기
        SoundManager.st.SetBgmVolume(0.5f);
        
        // Counted only for completed runs; MainMenuToReady, CheckShowRateDialog and the ad logic
        // below all depend on it.
        countPlayNum++;

        acumPlayTime += timerPlay;
        // lastScore already holds this run's score, because InitConst ran above.
        accumScore += lastScore;

        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
        {
            jo.Call("setAdViewVisible", 1);

            // 2경기마다 광고
            if (countPlayNum % 2 == 0 && accumScore >= 100000)
            {
                // Armed after even-numbered runs once the scores banked since the last
                // interstitial reach 100000. Runs of 60000 and 50000 arm it after the second run,
                // while a smaller total keeps building into later runs.
                bShowInterstitial = true;
                accumScore = 0;
            }
               

            jo.Call("addNumberOfPlay");
        }

        // Forces a garbage collection while the player is in the menu rather than during a run.
        System.GC.Collect();
    }

    /// <summary>
    /// 전면 광고 출력
    /// </summary>
    public void ShowInterstitialAd()
    {
        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
        {
            jo.Call("showInterstitialAd");
        }
    }

    private bool isSetShowRateDialog = false;

    /// <summary>
    /// Shows the rate dialog only if ProcessRatingApp flagged this launch and exactly two runs have
    /// been completed; clearing the flag limits it to one showing.
    /// </summary>
    public void CheckShowRateDialog()
    {
        if (!isSetShowRateDialog)
            return;

        if (countPlayNum == 2)
        {
            isSetShowRateDialog = false;
            DisplayRateDialog();
        }
    }

    /// <summary>
    /// 게임 다시 시작
    /// </summary>
    public void PauseToMainMenu()
    {
        // This is called while paused, so SetPause toggles back to Play, restoring timeScale 1 and
        // unmuting, before the state is overwritten with MainMenu.
        SetPause();
        systemState = SystemState.MainMenu;

        if (scriptShowTilt.gameObject.activeSelf)
            scriptShowTilt.gameObject.SetActive(false);

        SoundManager.st.Flying.Stop();
        SoundManager.st.TickTock.Stop();

        // InitConst 이전에 모든 오브젝트들 DeSpawn 을 시켜줘야 함
        // Background 는 SpawnerPool 에 포함되지 않음
        PoolManager.Pools["Pool"].DespawnAll();

        // Unlike PlayEndToMainMenu, this path does not bank the run's coins, does not increment
        // countPlayNum and shows no result panel, yet lastScore still takes this run's score.
        InitConst();
        DayManager.st.Init();
        RainManager.st.Init();

        JumpPlayer.st.PlayEndToMainMenu();
        CameraICanFly.st.Init();
        bHideLand = false;
        // 땅 다시 활성화
        goLandObjects[0].active = true;
        animHole.Play("Hole_Idle");

        // 카메라 이동값 초기화 (y축으로만)
        transMainCam.position = startPosMainCam;

        StarSpawner.st.Init();
        MeteorSpawner.st.Init();
        LineSpawner.st.Init();
        HeartSpawner.st.Init();

        scriptBgObjectSpawner1.Init();
        foreach (JG_BGLayerVerticalMove bgLayer in scriptsBgLayer_Sky)
            bgLayer.Init();

        scriptDisplayNumberScore.SetNumber(0);

        UIManager.st.PauseToMainMenu();

        // 메인 메뉴로 이동시 볼륨 다시 높이기
        SoundManager.st.SetBgmVolume(0.5f);

        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
            jo.Call("setAdViewVisible", 1);
    }

    /// <summary>
    /// Toggles between Play and Pause and is ignored in PlayEnd. From any other state it enters
    /// Pause, so its callers check the state first.
    /// </summary>
    public void SetPause()
    {
        if (systemState == SystemState.PlayEnd)
            return;

        if (systemState != SystemState.Pause)
        {
            systemState = SystemState.Pause;

            // timeScale 0 freezes scaled-time timers such as timerPlay and the Ready countdown.
            Time.timeScale = 0;

            pauseStartTime = Time.realtimeSinceStartup;
            UIManager.st.SetPause();

            SoundManager.st.SetMuteOn();
        }
        else
        {
            systemState = SystemState.Play;

            Time.timeScale = 1f;

            UIManager.st.SetUnpause();

            SoundManager.st.SetMuteOff();
        }
    }

    /// <summary>
    /// Only pauses; when the application resumes, the game stays paused until the player unpauses
    /// it.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause && systemState == SystemState.Play)
        {
            SetPause();
        }
    }

    public void GetMoreHighScoresNext()
    {
        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
            jo.Call("GPGSGetMoreHighScoresNext");
    }

    Vector3 startPosMainCam = Vector3.zero;

    #region ON_CLICKED

    /// <summary>
    /// UI elements call this to swallow the touch for the rest of the frame.
    /// </summary>
    public void SetUITouched()
    {
        anyButtonDown = true;
    }

    public void SetFunctionMuteOnOffMainMenu()
    {
        anyButtonDown = true;

        SoundManager.st.SetFunctionMuteOnOffMainMenu();
    }

    /// <summary>
    /// While an interstitial is armed, this tap shows and disarms it instead of starting, so the
    /// next tap starts the run.
    /// </summary>
    public void ButtonPlayClicked()
    {
        if (anyButtonDown)
            return;

        if (UIManager.st.stateMainMenu == 0)
        {
            if (bShowInterstitial)
            {
                bShowInterstitial = false;
                ShowInterstitialAd();
            }
            else
            {
                MainMenuToReady();
            }
        }
        else if (UIManager.st.stateMainMenu == 1)
        {

        }
    }

    /// <summary>
    /// These social buttons act only in the main menu.
    /// </summary>
    public void OpenGooglePlusPage()
    {
        if (systemState != SystemState.MainMenu)
            return;

        anyButtonDown = true;

        Application.OpenURL("https://plus.google.com/app/basic/000000000000000000000?source=apppromo");
    }

    public void OpenFacebookPage()
    {
        if (systemState != SystemState.MainMenu)
            return;

        anyButtonDown = true;

        Application.OpenURL("http://www.facebook.com/samplestudiopage");
    }

    public void ShareGooglePlus()
    {
        if (systemState != SystemState.MainMenu)
            return;

        anyButtonDown = true;

        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
            jo.Call("shareGooglePlus");
    }

    public void ShowLeaderboard()
    {
        if (systemState != SystemState.MainMenu)
            return;

        anyButtonDown = true;

        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
            jo.Call("showLeaderboard");
    }

    public void ShowAchievement()
    {
        if (systemState != SystemState.MainMenu)
            return;

        anyButtonDown = true;

        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
            jo.Call("showAchievement");
    }

    #endregion ON_CLICKED

    #region ANDROID_NATIVE_DIALOG

    public void DisplayQuitDialog()
    {
        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
            jo.Call("displayDialog", 1);
    }

    public void DisplayRateDialog()
    {
        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
            jo.Call("displayDialog", 0);
    }

    public void DisplayNotEnoughStarsDialog()
    {
        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
            jo.Call("displayDialog", 2);
    }

    public void DisplayConfirmItemDialog()
    {
        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
            jo.Call("displayDialog", 5);
    }

    #endregion ANDROID_NATIVE_DIALOG

    #region ANALYTICS

    public void SendAnalyticsEvent(string category, string action, string label, long value)
    {
        if (!IsUnityBuild && Application.platform == RuntimePlatform.Android)
            jo.Call("sendAnalyticsEvent", category, action, label, value);
    }

    #endregion ANALYTICS

    #region SHOP

    public void OpenShop()
    {
        // 물리 메뉴 키로 백버튼을 처리하면서 시스템 매니져와 UIManager 간에 상태 관리를 위해 조건 추가
        if (systemState != SystemState.MainMenu)
            return;

        anyButtonDown = true;
        isOpenShop = true;
        ShopManager.st.SetActiveShop(true);

        // The shop button effect stops while the shop is open, and CloseShop restarts it.
        scriptTSU_ShopButton.StopEffect();
    }

    public void CloseShop()
    {
        anyButtonDown = true;
        isOpenShop = false;
        ShopManager.st.SetActiveShop(false);

        scriptTSU_ShopButton.StartEffect();
    }

    #endregion SHOP

    /// <summary>
    /// Resources.UnloadUnusedAssets runs only when the player or heart setup reports that a library
    /// was actually swapped.
    /// </summary>
    public void SetUpAnimResources()
    {
        bool isPlayerChanged = JumpPlayer.st.SetUpAnimResources();

        UIManager.st.SetUpAnimResources();

        bool isHeartChanged = HeartSpawner.st.SetUpAnimResource();
        if (isPlayerChanged || isHeartChanged)
            Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Adds a signed change, updates the shop counter and persists the total straight away.
    /// </summary>
    public void ChangeTotalStarNum(int _changeNum)
    {
        totalStarNum += _changeNum;
        scriptDN_TotalCoinNumOnShop.SetNumber(totalStarNum);
        SaveTotalStarNum(totalStarNum);
    }

    // 시스템 매니져측에서 전체 별 총 갯수를 관리하므로 시스템 매니져의 멤버임
    public void SaveTotalStarNum(int _totalStarNum)
    {
        PlayerPrefs.SetInt("TotalStarNum", _totalStarNum);
        // PlayerPrefs.Save writes to disk now rather than waiting for the application to quit.
        PlayerPrefs.Save();
    }

    public void LoadTotalStarNum()
    {
        // A missing key reads as 0, so a first launch starts with no coins.
        totalStarNum = PlayerPrefs.GetInt("TotalStarNum");
    }

    public void SaveHighScore(int score)
    {
        highScore = score;
        PlayerPrefs.SetInt("HighScore", highScore);
        PlayerPrefs.Save();
    }

    public void LoadHighScore()
    {
        // A missing key reads as 0, so any finished run with a positive score becomes the first
        // best.
        highScore = PlayerPrefs.GetInt("HighScore");
    }

    /// <summary>
    /// Counts entries in PlayNum and flags the rate dialog on counts 2 and 4, then every third
    /// count (7, 10, 13), then every fifth (18, 23, …). CheckShowRateDialog decides when the dialog
    /// actually appears.
    /// </summary>
    void ProcessRatingApp()
    {
        int nCount = PlayerPrefs.GetInt("PlayNum");
        nCount = nCount + 1;
        // There is no Save here; the new count is written by the next PlayerPrefs.Save or on a
        // normal quit.
        PlayerPrefs.SetInt("PlayNum", nCount);

        if (nCount <= 4)
        {
            if (nCount % 2 == 0)
                isSetShowRateDialog = true;
        }
        else if (nCount <= 13)
        {
            if ((nCount - 4) % 3 == 0)
                isSetShowRateDialog = true;
        }
        else
        {
            if ((nCount - 13) % 5 == 0)
                isSetShowRateDialog = true;
        }
        
    }

    /// <summary>
    /// Picks star and meteor spawn intervals by elapsed play time; at a timerPlay of 45, for
    /// example, stars get 8–11 and meteors 15–20. The last two bands are identical.
    /// </summary>
    public void SetValanceMinMax()
    {
        // 30초 이내
        if (timerPlay < 30f)
        {
            StarSpawner.st.SetEnemySpawnTimeMinMax(10f, 15f);
            MeteorSpawner.st.SetEnemySpawnTimeMinMax(15f, 25f);
        }
        // 1분 이내
        else if(timerPlay < 60f)
        {
            StarSpawner.st.SetEnemySpawnTimeMinMax(8f, 11f);
            MeteorSpawner.st.SetEnemySpawnTimeMinMax(15f, 20f);
        }
        // 100초 이내
        else if (timerPlay < 100f)
        {
            StarSpawner.st.SetEnemySpawnTimeMinMax(7f, 10f);
            MeteorSpawner.st.SetEnemySpawnTimeMinMax(13f, 18f);
        }
        // 200초 이내
        else if (timerPlay < 200f)
        {
            StarSpawner.st.SetEnemySpawnTimeMinMax(5f, 8f);
            MeteorSpawner.st.SetEnemySpawnTimeMinMax(10f, 15f);
        }
        // 200초 이상
        else
        {
            StarSpawner.st.SetEnemySpawnTimeMinMax(5f, 8f);
            MeteorSpawner.st.SetEnemySpawnTimeMinMax(10f, 15f);
        }
    }

#region SOCIALS
    public bool IsSocialLoggedIn()
    {
        return isGpgsLoggedIn;
    }
#endregion SOCIALS
}
