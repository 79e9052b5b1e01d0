/*
 * Switches the UI between the main menu, play HUD, pause screen and result panels, with most
 * public methods matching a SystemManager transition of the same name. Leaving the menu fades its
 * sprites in Update and then deactivates its root, and returning reactivates it. After a finished
 * run stateMainMenu becomes 1 and the menu button colliders are disabled until SetMainMenuState(0)
 * re-enables them and lets SystemManager check the rate dialog. The result appears on the
 * scoreboard or the leaderboard panel depending on login and platform, with a score counter, play
 * time and a fly animation chosen by play time.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; SystemManager and others call in through it.
    /// </summary>
    public static UIManager st;

    // 이것에 따라서 시스템 state 가 결정되도록
    public int stateMainMenu = 0;

    public GameObject UIRootMainMenu;
    public GameObject UIRootPlay;

    public GameObject Title;
    public GameObject TouchToPlay;

    // 게임 종료 후 결과 점수 패널
    public GameObject ScoreBoard;
    public CountNumber scriptCN_ScoreBoard;
    public CountNumber scriptCN_Leaderboard;
    public GameObject CoinNum;
    public tk2dSpriteAnimator animFlyBodyScoreBoard;
    public tk2dSpriteAnimator animFlyWingScoreBoard;
    public tk2dSpriteAnimator animFlyBodyLeaderboard;
    public tk2dSpriteAnimator animFlyWingLeaderboard;

    public DisplayNumber scriptDN_Best;

    public GameObject PauseScreen;
    public GameObject PauseButton;

    public DisplayTime scriptDT_ScoreBoard;
    public DisplayTime scriptDT_Leaderboard;

    /// <summary>
    /// These fade together, with the first sprite's alpha driving all of them.
    /// </summary>
    public tk2dSprite[] spritesMainMenu;
    /// <summary>
    /// Disabled while the result panel shows, so menu buttons can't be pressed until
    /// SetMainMenuState(0).
    /// </summary>
    public Collider[] ColsButton;

    // 0 (정상), 1 (페이드 전 딜레이), 2 (페이드 아웃 중)
    private int stateFade = 0;

    // 1f 가 걸리는데 초 단위 시간
    private float fadeOutSpeed = 4f;

    private Color colorTemp = Color.white;

    private void Awake()
    {
        st = this;
    }

    #region FADE

    public void SetFadeOutMainMenu()
    {
        // 다른 Fade 에 라이브러리 사용은 정상이나 이 스프라이트가 붙어 있는 오브젝트가 Invoke 지연시
        // 아예 사라지는 현상 발견 -_ -; 그래서 Invoke 가 Update 로 바꿈
        stateFade = 2;
    }

    #endregion FADE

    /// <summary>
    /// Copies the player's current body and wing libraries into the animators of both result
    /// panels, checking only the scoreboard animators for a difference, and restarts the default
    /// clip on each after a swap.
    /// </summary>
    public void SetUpAnimResources()
    {
        if (animFlyBodyScoreBoard.Library != JumpPlayer.st.animBody.Library)
        {
            animFlyBodyScoreBoard.Library = JumpPlayer.st.animBody.Library;
            animFlyBodyScoreBoard.Play("Fly0");

            animFlyBodyLeaderboard.Library = JumpPlayer.st.animBody.Library;
            animFlyBodyLeaderboard.Play("Fly0");
        }

        if (animFlyWingScoreBoard.Library != JumpPlayer.st.animWing.Library)
        {
            animFlyWingScoreBoard.Library = JumpPlayer.st.animWing.Library;
            animFlyWingScoreBoard.Play("Fly");

            animFlyWingLeaderboard.Library = JumpPlayer.st.animWing.Library;
            animFlyWingLeaderboard.Play("Fly");
        }
    }

    void Update()
    {
        if(stateFade == 2)
        {
            colorTemp = spritesMainMenu[0].color;
            // With fadeOutSpeed 4, alpha goes from 1 to 0 in 0.25 s of scaled time.
            colorTemp.a -= Time.deltaTime * fadeOutSpeed;

            for(int i=0; i<spritesMainMenu.Length; i++)
                spritesMainMenu[i].color = colorTemp;
         
            // Alpha is restored to 1 before the root is deactivated, so the menu is fully opaque
            // when PauseToMainMenu or PlayEndToMainMenu reactivates it.
            if (colorTemp.a <= 0f)
            {
                colorTemp.a = 1f;
                stateFade = 0;

                for (int i = 0; i < spritesMainMenu.Length; i++)
                    spritesMainMenu[i].color = colorTemp;

                if (Title.activeSelf)
                    Title.SetActive(false);

                if (TouchToPlay.activeSelf)
                    TouchToPlay.SetActive(false);

                UIRootMainMenu.SetActive(false);
            }
        }


    }

    /// <summary>
    /// Sets up the first menu: leaderboard, shop and play HUD are hidden, and the best score comes
    /// from SystemManager.highScore.
    /// </summary>
    public void LoadingToMainMenu()
    {
        LeaderboardManager.st.SetActiveLeaderboard(false);
        ShopManager.st.ShopTotalRoot.SetActive(false);

        scriptDN_Best.SetNumber(SystemManager.st.highScore);
        UIRootPlay.SetActive(false);
        PauseButton.SetActive(false);
    }

    public void MainMenuToReady()
    {
        SetFadeOutMainMenu();

        // The best-score number fades at the same speed as the menu sprites.
        scriptDN_Best.SetFadeOut(fadeOutSpeed);

        UIRootPlay.SetActive(true);

        ScoreBoard.SetActive(false);

        LeaderboardManager.st.SetActiveLeaderboard(false);
    }

    public void ReadyToPlay()
    {
        PauseButton.SetActive(true);
    }

    public void PlayToPlayEnd()
    {
        PauseButton.SetActive(false);
    }

    public void PauseToMainMenu()
    {
        Title.SetActive(true);
        TouchToPlay.SetActive(true);

        UIRootMainMenu.SetActive(true);
        UIRootPlay.SetActive(false);
        PauseButton.SetActive(false);
    }

    /// <summary>
    /// Called after SystemManager's InitConst, so lastScore is the finished run's score. State 1
    /// keeps the menu inert until SetMainMenuState(0).
    /// </summary>
    public void PlayEndToMainMenu()
    {
        stateMainMenu = 1;

        // Shows the scoreboard when not logged in or on iPhone, and the leaderboard otherwise.
        if (!SystemManager.st.IsSocialLoggedIn() || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ScoreBoard.SetActive(true);
            scriptCN_ScoreBoard.StartCounting(SystemManager.st.lastScore);
            scriptDT_ScoreBoard.SetTime(SystemManager.st.timerPlay);

            // The animation follows survival time: under 30 s Fly1, under 60 s Fly0, under 100 s
            // Fast, otherwise Love. A 75 s run, for example, plays Fast on both body and wing.
            if (SystemManager.st.timerPlay < 30f)
            {
                animFlyBodyScoreBoard.Play("Fly1");
                animFlyWingScoreBoard.Play("Fly");
            }
            else if (SystemManager.st.timerPlay < 60f)
            {
                animFlyBodyScoreBoard.Play("Fly0");
                animFlyWingScoreBoard.Play("Fly");
            }
            else if (SystemManager.st.timerPlay < 100f)
            {
                animFlyBodyScoreBoard.Play("Fast");
                animFlyWingScoreBoard.Play("Fast");
            }
            else
            {
                animFlyBodyScoreBoard.Play("Love");
                animFlyWingScoreBoard.Play("Fast");
            }
        }
        else
        {
            LeaderboardManager.st.SetActiveLeaderboard(true);
            scriptCN_Leaderboard.StartCounting(SystemManager.st.lastScore);
            scriptDT_Leaderboard.SetTime(SystemManager.st.timerPlay);

            if (SystemManager.st.timerPlay < 30f)
            {
                animFlyBodyLeaderboard.Play("Fly1");
                animFlyWingLeaderboard.Play("Fly");
            }
            else if (SystemManager.st.timerPlay < 60f)
            {
                animFlyBodyLeaderboard.Play("Fly0");
                animFlyWingLeaderboard.Play("Fly");
            }
            else if (SystemManager.st.timerPlay < 100f)
            {
                animFlyBodyLeaderboard.Play("Fast");
                animFlyWingLeaderboard.Play("Fast");
            }
            else
            {
                animFlyBodyLeaderboard.Play("Love");
                animFlyWingLeaderboard.Play("Fast");
            }
        }

        UIRootMainMenu.SetActive(true);
        UIRootPlay.SetActive(false);

        // highScore was already updated in PlayToPlayEnd, so a new best appears here.
        scriptDN_Best.SetNumber(SystemManager.st.highScore);

        for (int i = 0; i < ColsButton.Length; i++)
            ColsButton[i].enabled = false;
    }

    /// <summary>
    /// Only state 0 has side effects: the rate dialog check and re-enabling the buttons.
    /// </summary>
    public void SetMainMenuState(int _stateIndex)
    {
        stateMainMenu = _stateIndex;

        if (stateMainMenu == 0)
        {
            SystemManager.st.CheckShowRateDialog();

            for (int i = 0; i < ColsButton.Length; i++)
                ColsButton[i].enabled = true;
        }
    }

    // 메인 메뉴에서 쉴드 과일이 적용되어 있는 상태에서도 계속 여전히 SystemManager.systemState == Play
    // 로 남아 있는데 이 상태에서 누군가가 터치를 시도하면 이전 점수가 최고 점수로 되는 상황이 발생하고 있었는데
    // 터치시 Play 의 예외처리를 하는 것보다는 아예 최초 UI 가 순진 상태로 초기화되는 시점의 예외처리로 강제 처리해봄
    public void ForceStopCountingScore()
    {
        // Going back to state 0 first re-enables the buttons and may show the rate dialog.
        SetMainMenuState(0);

        // Stops whichever counter PlayEndToMainMenu started, with the same choice made there.
        if (!SystemManager.st.IsSocialLoggedIn() || Application.platform == RuntimePlatform.IPhonePlayer)
            scriptCN_ScoreBoard.ForceStopCounting();
        else
            scriptCN_Leaderboard.ForceStopCounting();
    }

    /// <summary>
    /// The pause button is hidden while the pause screen shows, and SetUnpause swaps them back.
    /// </summary>
    public void SetPause()
    {
        PauseScreen.SetActive(true);
        PauseButton.SetActive(false);
    }

    public void SetUnpause()
    {
        PauseScreen.SetActive(false);
        PauseButton.SetActive(true);
    }
}
