/*
 * Drives the in-game overlay layer. It switches between the gameplay, pause, win, lose and
 * tutorial panels, mirrors the controller's bar value and life count on every unpaused frame, and
 * runs the fade-based transitions between screens. Start shows the gameplay panel, launches
 * StartGame (reset, optional music, orb clip, fade out, then play) and draws the two-digit level
 * number. The win and death paths fade the game out, swap panels, fade the menu in and may show an
 * ad, and the win path first animates the rating bars. Most button handlers return early while
 * StaticMethods.InFade() is true, so input during a fade is dropped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class InGameHUD : MonoBehaviour 
{
    [Header("References")]
    public GameController controller_gameController;
    public TutorialContent tutorial_tutorialContent;
    public tk2dSprite spr_inGameFade;
    public tk2dSprite spr_menuFade;
    public GameObject go_inGameHud;
    public GameObject go_pauseHud;
    public GameObject go_winHud;
    public GameObject go_loseHud;

    [Header("Lives")]
    public GameObject go_live1;
    public GameObject go_live2;
    public GameObject go_live3;

    [Header("Bars")]
    public FullBar fb_fullBar;
    public tk2dClippedSprite cliped_bar1;
    public tk2dClippedSprite cliped_bar2;
    public tk2dClippedSprite cliped_bar3;

    [Header("Orb")]
    public tk2dSpriteAnimator sprAnim_orb;
    /// <summary>
    /// Animation clip names for the orb: SwithOrb plays str_np when GameController.IsPositive() is
    /// true and str_pn otherwise.
    /// </summary>
    public string str_pn;
    public string str_np;

    [Header("Pause Elements")]
    public GameObject go_bgmOnOff;
    public GameObject go_sfxOnOff;
    public GameObject go_vibrationOnOff;

    /// <summary>
    /// Win-panel buttons. RatingCoroutine enables them only after the bar animation and the win
    /// delay, and RestartGame hides them again.
    /// </summary>
    public GameObject go_buttons;
    public GameObject go_a;
    public GameObject go_b;
    public GameObject go_c;
    public GameObject go_s;
    /// <summary>
    /// Win-panel copies of the three bar segments. RatingCoroutine fills them gradually, and
    /// RestartGame sets them back to empty.
    /// </summary>
    public tk2dClippedSprite cliped_bar1W;
    public tk2dClippedSprite cliped_bar2W;
    public tk2dClippedSprite cliped_bar3W;
    [Header("Win Elements")]
    public float f_barTime = 0.5f;

    [Header("Setup Level Number")]
    public tk2dSprite spr_number0;
    public tk2dSprite spr_number00;
    public string str_0;
    public string str_1;
    public string str_2;
    public string str_3;
    public string str_4;
    public string str_5;
    public string str_6;
    public string str_7;
    public string str_8;
    public string str_9;
    public enum IN_GAME_HUD
    {
        GAMEPLAY,
        PAUSE,
        WIN,
        LOSE,
        TUTORIAL
    };
    /// <summary>
    /// Last panel passed to ShowHud, returned by GetCurrentHud.
    /// </summary>
    private IN_GAME_HUD enum_currentHud;
    /// <summary>
    /// Set when the SHAKE_KILL tutorial is shown; CloseTutorial consumes it to trigger a shake
    /// action once.
    /// </summary>
    private bool b_forceShakeInTutorial;

    [Header("Death Delay")]
    public float f_deathDelay = 1f;

    /// <summary>
    /// True before the first StartGame and after a restart or level select from the win panel.
    /// StartGame plays music only while it is true and then clears it, so other restarts keep the
    /// running track. GoToMainCoroutine fades music only while it is false.
    /// </summary>
    private bool b_playBgm = true;

	/// <summary>
	/// Runs before Start, so the controller lookup is done before Start reads the level number and
	/// StartGame resets the game.
	/// </summary>
	public void Awake()
    {
        if (controller_gameController == null)
        {
            controller_gameController = FindObjectOfType<GameController>();
        }
    }
	/// <summary>
	/// Call order matters here: the gameplay panel is shown before StartGame runs, and the
	/// level-number sprites are set in the same frame.
	/// </summary>
	public void Start () 
    {
        ShowHud(IN_GAME_HUD.GAMEPLAY);
        StartCoroutine(StartGame());

        //// Setup options on/off
        go_bgmOnOff.SetActive(!Save.GetBGMEnable());
        go_sfxOnOff.SetActive(!Save.GetSFXEnable());
        go_vibrationOnOff.SetActive(!Save.GetVibrationEnable());

        spr_number0.gameObject.SetActive(true);
        spr_number00.gameObject.SetActive(true);
        //// Setup level number
        int currentLv = (int)controller_gameController.enum_currentLevel;
        int unit = currentLv % 10;
        int ten = (currentLv/10) % 10;
        switch (unit)
        {
            case 0:
                spr_number0.SetSprite(str_0);
                break;

            case 1:
                spr_number0.SetSprite(str_1);
                break;

            case 2:
                spr_number0.SetSprite(str_2);
                break;

            case 3:
                spr_number0.SetSprite(str_3);
                break;

            case 4:
                spr_number0.SetSprite(str_4);
                break;

            case 5:
                spr_number0.SetSprite(str_5);
                break;

            case 6:
                spr_number0.SetSprite(str_6);
                break;

            case 7:
                spr_number0.SetSprite(str_7);
                break;

            case 8:
                spr_number0.SetSprite(str_8);
                break;

            case 9:
                spr_number0.SetSprite(str_9);
                break;
        }
        switch (ten)
        {
            case 0:
                spr_number00.SetSprite(str_0);
                break;

            case 1:
                spr_number00.SetSprite(str_1);
                break;

            case 2:
                spr_number00.SetSprite(str_2);
                break;

            case 3:
                spr_number00.SetSprite(str_3);
                break;

            case 4:
                spr_number00.SetSprite(str_4);
                break;

            case 5:
                spr_number00.SetSprite(str_5);
                break;

            case 6:
                spr_number00.SetSprite(str_6);
                break;

            case 7:
                spr_number00.SetSprite(str_7);
                break;

            case 8:
                spr_number00.SetSprite(str_8);
                break;

            case 9:
                spr_number00.SetSprite(str_9);
                break;
        }
    }
	
    /// <summary>
    /// While paused, bars and lives freeze, which also covers the tutorial because ShowTutorial
    /// pauses the game.
    /// </summary>
    public void Update()
    {
        if (GameController.IsPaused())
        {
            return;
        }

        UpdateBars();

        // Shows one icon per life up to three; any count above three still shows all three icons.
        switch (controller_gameController.GetPlayerLives())
        {
            case 0:
                go_live1.gameObject.SetActive(false);
                go_live2.gameObject.SetActive(false);
                go_live3.gameObject.SetActive(false);
                break;

            case 1:
                go_live1.gameObject.SetActive(true);
                go_live2.gameObject.SetActive(false);
                go_live3.gameObject.SetActive(false);
                break;

            case 2:
                go_live1.gameObject.SetActive(true);
                go_live2.gameObject.SetActive(true);
                go_live3.gameObject.SetActive(false);
                break;

            case 3:
                go_live1.gameObject.SetActive(true);
                go_live2.gameObject.SetActive(true);
                go_live3.gameObject.SetActive(true);
                break;

            default:
                go_live1.gameObject.SetActive(true);
                go_live2.gameObject.SetActive(true);
                go_live3.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Splits a 0..1 bar value across three segments of 0.33 each, revealing each one through
    /// clipTopRight.x while y stays 1. For example, 0.5 gives bar1 full, bar2 (0.5 - 0.33) / 0.33 ≈
    /// 0.52 and bar3 empty. The full-bar effect is on only at 1 or more. The IsEnabled checks
    /// switch the effect only when its state changes, not on every frame.
    /// </summary>
    private void UpdateBars()
    {
        float f_currentBarValue = controller_gameController.GetCurrentBarValue();
        Vector2 v2_temp = Vector2.zero;
        if (f_currentBarValue >= 1f)
        {
            v2_temp.x = 1;
            v2_temp.y = 1;
            cliped_bar1.clipTopRight = v2_temp;
            cliped_bar2.clipTopRight = v2_temp;
            cliped_bar3.clipTopRight = v2_temp;
            if (!fb_fullBar.IsEnabled())
            {
                fb_fullBar.EnableEffect(true);
            } 
        }
        else if (f_currentBarValue <= 0f)
        {
            v2_temp.x = 0;
            v2_temp.y = 1;
            cliped_bar1.clipTopRight = v2_temp;
            cliped_bar2.clipTopRight = v2_temp;
            cliped_bar3.clipTopRight = v2_temp;
            if (fb_fullBar.IsEnabled())
            {
                fb_fullBar.EnableEffect(false);
            }
        }
        else if (f_currentBarValue <= 0.33f)
        {
            v2_temp.x = f_currentBarValue / 0.33f;
            v2_temp.y = 1;
            cliped_bar1.clipTopRight = v2_temp;
            v2_temp.x = 0;
            cliped_bar2.clipTopRight = v2_temp;
            cliped_bar3.clipTopRight = v2_temp;
            if (fb_fullBar.IsEnabled())
            {
                fb_fullBar.EnableEffect(false);
            }
        }
        else if (f_currentBarValue <= 0.66f)
        {
            v2_temp.x = 1;
            v2_temp.y = 1;
            cliped_bar1.clipTopRight = v2_temp;
            v2_temp.x = (f_currentBarValue - 0.33f) / 0.33f;
            cliped_bar2.clipTopRight = v2_temp;
            v2_temp.x = 0;
            cliped_bar3.clipTopRight = v2_temp;
            if (fb_fullBar.IsEnabled())
            {
                fb_fullBar.EnableEffect(false);
            }
        }
        else 
        {
            v2_temp.x = 1;
            v2_temp.y = 1;
            cliped_bar1.clipTopRight = v2_temp;
            cliped_bar2.clipTopRight = v2_temp;
            v2_temp.x = (f_currentBarValue - 0.66f) / 0.33f;
            cliped_bar3.clipTopRight = v2_temp;
            if (fb_fullBar.IsEnabled())
            {
                fb_fullBar.EnableEffect(false);
            }
        }
    }

    /// <summary>
    /// Order: reset elements, start music once, set the orb clip, show gameplay, fade the in-game
    /// overlay out over one second, and only then call StarGame, so play begins once the level is
    /// visible.
    /// </summary>
    IEnumerator StartGame()
    {
        controller_gameController.ResetAllElements();
        if (b_playBgm)
        {
            controller_gameController.PlayBgm();
        }
        // Cleared here so that later restarts through RestartLevel or RestartLevelFromDeath do not
        // start the music again.
        b_playBgm = false;
        SwithOrb();
        ShowHud(IN_GAME_HUD.GAMEPLAY);
        yield return StartCoroutine(StaticMethods.QuickFadeOutScreen(spr_inGameFade, 1f, 1f, 0f));
        controller_gameController.StarGame();
    }

    /// <summary>
    /// Ignored during a fade or when the game state is OUT_GAME; otherwise it freezes the game,
    /// which stops Update, and shows the pause panel.
    /// </summary>
    public void PauseGame()
    {
        if (StaticMethods.InFade() || controller_gameController.GetGameState() == GameController.GAME_STATE.OUT_GAME)
        {
            return;
        }
        GameController.PauseGame(true);
        ShowHud(IN_GAME_HUD.PAUSE);
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }
    /// <summary>
    /// Undoes PauseGame: it unpauses and shows the gameplay panel again.
    /// </summary>
    public void ReturnToGame()
    {
        if (StaticMethods.InFade())
        {
            return;
        }
        GameController.PauseGame(false);
        ShowHud(IN_GAME_HUD.GAMEPLAY);
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }

    public void WinMenu()
    {
        if (StaticMethods.InFade())
        {
            return;
        }
        StartCoroutine(WinMenuCoroutine());
    }
    /// <summary>
    /// Sequence: fade the music, bring the in-game overlay to opaque over 0.6 s, swap to the win
    /// panel behind it, and fade the menu overlay away. The rating animation then runs, and an ad
    /// follows unless the controller blocks ads on victory.
    /// </summary>
    IEnumerator WinMenuCoroutine()
    {
        if (SoundController.Instance != null)
        {
            SoundController.Instance.FadeOutBgm();
        }
        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_inGameFade, 0.6f, 0f, 1f));
        ShowHud(IN_GAME_HUD.WIN);
        yield return StartCoroutine(StaticMethods.QuickFadeOutScreen(spr_menuFade, 0.6f, 1f, 0f));
        yield return StartCoroutine(RatingCoroutine());
        if (AdController.Instance != null && !controller_gameController.b_blockAdsInVictory)
        {
            AdController.Instance.ShowAd();
        }
    }

    /// <summary>
    /// Starts on grade C and raises a display value by 0.015 per f_barTime until it reaches the
    /// controller's bar value, clamping the last step. The grade upgrades on the first crossing of
    /// each band (B above 0.33, A above 0.66, S at 1), and each note plays once thanks to the show
    /// flags. For example, a target of 0.5 takes 34 steps, switches to B around the 23rd, and ends
    /// clamped at 0.5. A target of 0 or less skips the loop and leaves C.
    /// </summary>
    IEnumerator RatingCoroutine()
    {
        bool showB = false;
        bool showA = false;
        bool showS = false;

        go_s.SetActive(false);
        go_a.SetActive(false);
        go_b.SetActive(false);
        go_c.SetActive(true);
        
        float f_maxBarValue = controller_gameController.GetCurrentBarValue();
        float f_barValue = 0;
        while (f_barValue < f_maxBarValue)
        {
            f_barValue += 0.015f;
            if (f_barValue > f_maxBarValue)
            {
                f_barValue = f_maxBarValue;
            }
            Vector2 v2_temp = Vector2.zero;
            if (f_barValue >= 1f)
            {
                v2_temp.x = 1;
                v2_temp.y = 1;
                cliped_bar1W.clipTopRight = v2_temp;
                cliped_bar2W.clipTopRight = v2_temp;
                cliped_bar3W.clipTopRight = v2_temp;
                if (!showS)
                {
                    showS = true;
                    go_c.SetActive(false);
                    go_b.SetActive(false);
                    go_a.SetActive(false);
                    go_s.SetActive(true);
                    if (SoundController.Instance != null)
                    {
                        SoundController.Instance.PlaySFX(SoundController.SFX.S_NOTE);
                    }
                }
            }
            else if (f_barValue <= 0f)
            {
                v2_temp.x = 0;
                v2_temp.y = 1;
                cliped_bar1W.clipTopRight = v2_temp;
                cliped_bar2W.clipTopRight = v2_temp;
                cliped_bar3W.clipTopRight = v2_temp;
            }
            else if (f_barValue <= 0.33f)
            {
                v2_temp.x = f_barValue / 0.33f;
                v2_temp.y = 1;
                cliped_bar1W.clipTopRight = v2_temp;
                v2_temp.x = 0;
                cliped_bar2W.clipTopRight = v2_temp;
                cliped_bar3W.clipTopRight = v2_temp;
            }
            else if (f_barValue <= 0.66f)
            {
                v2_temp.x = 1;
                v2_temp.y = 1;
                cliped_bar1W.clipTopRight = v2_temp;
                v2_temp.x = (f_barValue - 0.33f) / 0.33f;
                cliped_bar2W.clipTopRight = v2_temp;
                v2_temp.x = 0;
                cliped_bar3W.clipTopRight = v2_temp;
                if (!showB)
                {
                    showB = true;
                    go_c.SetActive(false);
                    go_b.SetActive(true);
                    go_a.SetActive(false);
                    go_s.SetActive(false);
                    if (SoundController.Instance != null)
                    {
                        SoundController.Instance.PlaySFX(SoundController.SFX.B_NOTE);
                    }
                }
            }
            else
            {
                v2_temp.x = 1;
                v2_temp.y = 1;
                cliped_bar1W.clipTopRight = v2_temp;
                cliped_bar2W.clipTopRight = v2_temp;
                v2_temp.x = (f_barValue - 0.66f) / 0.33f;
                cliped_bar3W.clipTopRight = v2_temp;
                if (!showA)
                {
                    showA = true;
                    go_c.SetActive(false);
                    go_b.SetActive(false);
                    go_a.SetActive(true);
                    go_s.SetActive(false);
                    if (SoundController.Instance != null)
                    {
                        SoundController.Instance.PlaySFX(SoundController.SFX.A_NOTE); 
                    }
                }
            }
            yield return new WaitForSeconds(f_barTime);
        }
        // The delay before the buttons appear depends on the controller's rating. When an ad
        // controller reports a valid ad, C waits 0.25 s, B and A wait 0.75 s, and S waits 2.5 s.
        // Otherwise only S waits 2.5 s, and any other rating waits 0.
        float f_winDelay = 0f;
        if (AdController.Instance != null)
        {
            if(AdController.Instance.ValidAd())
            {
                switch (controller_gameController.GetRating())
                {
                    case Level.RATING.C:
                        f_winDelay = 0.25f;
                        break;
                    case Level.RATING.B:
                        f_winDelay = 0.75f;
                        break;
                    case Level.RATING.A:
                        f_winDelay = 0.75f;
                        break;
                    case Level.RATING.S:
                        f_winDelay = 2.5f;
                        break;
                }
            }
            else
            {
                if (controller_gameController.GetRating() == Level.RATING.S)
                {
                    f_winDelay = 2.5f;
                }
            }
        }
        else
        {
            if (controller_gameController.GetRating() == Level.RATING.S)
            {
                f_winDelay = 2.5f;
            }
        }
        yield return new WaitForSeconds(f_winDelay);
        go_buttons.SetActive(true);
        yield return null;
    }

    public void DeathMenu()
    {
        if (StaticMethods.InFade())
        {
            return;
        }
        StartCoroutine(DeathMenuCoroutine());
    }
    /// <summary>
    /// Follows the same fade, panel swap and fade sequence as the win path after f_deathDelay, with
    /// no rating step. An ad follows unless the controller blocks ads on death.
    /// </summary>
    IEnumerator DeathMenuCoroutine()
    {
        yield return new WaitForSeconds(f_deathDelay);
        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_inGameFade, 0.6f, 0f, 1f));
        ShowHud(IN_GAME_HUD.LOSE);
        yield return StartCoroutine(StaticMethods.QuickFadeOutScreen(spr_menuFade, 0.6f, 1f, 0f));
        if (AdController.Instance != null && !controller_gameController.b_blockAdsInDeath)
        {
            AdController.Instance.ShowAd();
        }
    }

    /// <summary>
    /// The button sound plays right away, while LoadNextLevel fades the menu overlay to opaque
    /// before the controller moves to the next level.
    /// </summary>
    public void GoToNext()
    {
        if (StaticMethods.InFade())
        {
            return;
        }
        StartCoroutine(LoadNextLevel());
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }
    IEnumerator LoadNextLevel()
    {
        if (SoundController.Instance != null)
        {
        }
        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_menuFade, 0.6f, 0f, 1f));
        controller_gameController.NextLevel();
    }
    /// <summary>
    /// Music fades only when b_playBgm is false. On the win path the music already faded in
    /// WinMenuCoroutine, and LevelSelectFromWin sets the flag so it is not faded twice. The
    /// LevelSelect scene is loaded asynchronously once the overlay is opaque.
    /// </summary>
    IEnumerator GoToMainCoroutine()
    {
        //// Fade Sound
        if (SoundController.Instance != null && !b_playBgm)
        {
            SoundController.Instance.FadeOutBgm(); 
        }

        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_menuFade, 0.6f, 0f, 1f));
        AsyncOperation ao = SceneManager.LoadSceneAsync("LevelSelect");
        yield return ao;
    }

    /// <summary>
    /// The pause-panel restart, and the only restart that calls AdController.DebitCalls before
    /// rerunning the level.
    /// </summary>
    public void RestartLevel()
    {
        if (StaticMethods.InFade())
        {
            return;
        }
        if (AdController.Instance != null)
        {
            AdController.Instance.DebitCalls();
        }
        StartCoroutine(RestartGame());
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }
    /// <summary>
    /// Sets b_playBgm because the win sequence faded the music out, so StartGame must start it
    /// again.
    /// </summary>
    public void RestartLevelFromWin()
    {
        if (StaticMethods.InFade())
        {
            return;
        }
        b_playBgm = true;
        StartCoroutine(RestartGame());
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }
    /// <summary>
    /// Leaves b_playBgm false, so the music that is already playing carries on through the restart.
    /// </summary>
    public void RestartLevelFromDeath()
    {
        if (StaticMethods.InFade())
        {
            return;
        }
        StartCoroutine(RestartGame());
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }

    public void LevelSelect()
    {
        if (StaticMethods.InFade())
        {
            return;
        }
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
        StartCoroutine(GoToMainCoroutine());
    }
    /// <summary>
    /// Sets b_playBgm so GoToMainCoroutine skips fading music that the win sequence already faded.
    /// </summary>
    public void LevelSelectFromWin()
    {
        if (StaticMethods.InFade())
        {
            return;
        }
        b_playBgm = true;
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
        StartCoroutine(GoToMainCoroutine());
    }

    /// <summary>
    /// Flips the saved setting, then shows the indicator from the new value, keeping it visible
    /// while the setting is disabled.
    /// </summary>
    public void TurnSound()
    {
        if (StaticMethods.InFade())
        {
            return;
        }
        Save.SetSFXEnable(!Save.GetSFXEnable());
        go_sfxOnOff.SetActive(!Save.GetSFXEnable());
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }
    public void TurnBGM()
    {
        if (StaticMethods.InFade())
        {
            return;
        }
        Save.SetBGMEnable(!Save.GetBGMEnable());
        go_bgmOnOff.SetActive(!Save.GetBGMEnable());
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn(); 
        }
    }
    public void TurnVibration()
    {
        if (StaticMethods.InFade())
        {
            return;
        }
        Save.SetVibrationEnable(!Save.GetVibrationEnable());
        go_vibrationOnOff.SetActive(!Save.GetVibrationEnable());
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }

    /// <summary>
    /// Each named case leaves exactly one of the five panels active. The default case records the
    /// value but changes no panel.
    /// </summary>
    public void ShowHud(IN_GAME_HUD hud)
    {
        enum_currentHud = hud;
        switch (hud)
        {
            case IN_GAME_HUD.GAMEPLAY:
                go_inGameHud.SetActive(true);
                go_pauseHud.SetActive(false);
                go_winHud.SetActive(false);
                go_loseHud.SetActive(false);
                tutorial_tutorialContent.gameObject.SetActive(false);
                break;

            case IN_GAME_HUD.PAUSE:
                go_inGameHud.SetActive(false);
                go_pauseHud.SetActive(true);
                go_winHud.SetActive(false);
                go_loseHud.SetActive(false);
                tutorial_tutorialContent.gameObject.SetActive(false);
                break;

            case IN_GAME_HUD.WIN:
                go_inGameHud.SetActive(false);
                go_pauseHud.SetActive(false);
                go_winHud.SetActive(true);
                go_loseHud.SetActive(false);
                tutorial_tutorialContent.gameObject.SetActive(false);
                break;

            case IN_GAME_HUD.LOSE:
                go_inGameHud.SetActive(false);
                go_pauseHud.SetActive(false);
                go_winHud.SetActive(false);
                go_loseHud.SetActive(true);
                tutorial_tutorialContent.gameObject.SetActive(false);
                break;

            case IN_GAME_HUD.TUTORIAL:
                go_inGameHud.SetActive(false);
                go_pauseHud.SetActive(false);
                go_winHud.SetActive(false);
                go_loseHud.SetActive(false);
                tutorial_tutorialContent.gameObject.SetActive(true);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Once the menu overlay is opaque, it is hidden and the win panel is reset: empty bars, grade
    /// C, buttons hidden. The next win therefore starts clean, and StartGame then reveals the level
    /// again.
    /// </summary>
    private IEnumerator RestartGame()
    {
        yield return StaticMethods.QuickFadeInScreen(spr_menuFade, 0.6f, 0f, 1f);
        spr_menuFade.gameObject.SetActive(false);

        Vector2 v2_temp = new Vector2(0, 1);
        cliped_bar1W.clipTopRight = v2_temp;
        cliped_bar2W.clipTopRight = v2_temp;
        cliped_bar3W.clipTopRight = v2_temp;
        go_s.SetActive(false);
        go_a.SetActive(false);
        go_b.SetActive(false);
        go_c.SetActive(true);
        go_buttons.SetActive(false);

        yield return StartCoroutine(StartGame());
    }

    /// <summary>
    /// Plays the chosen clip from frame 0, but only if AuthorizeAnimation allows it for this
    /// animator.
    /// </summary>
    public void SwithOrb()
    {
        if (GameController.IsPositive())
        {
            if (AuthorizeAnimation.AuthorizePlayAnimation(sprAnim_orb, str_np, true))
            {
                sprAnim_orb.PlayFromFrame(sprAnim_orb.GetClipByName(str_np), 0);
            }
        }
        else
        {
            if (AuthorizeAnimation.AuthorizePlayAnimation(sprAnim_orb, str_pn, true))
            {
                sprAnim_orb.PlayFromFrame(sprAnim_orb.GetClipByName(str_pn), 0);
            }
        }
    }

    /// <summary>
    /// Shows the tutorial panel, tells the content whether the saved control type is SWIPE, and
    /// pauses the game. Pausing freezes Update until CloseTutorial.
    /// </summary>
    public void ShowTutorial(TutorialContent.TUTORIAL_STEP step)
    {
        if (step == TutorialContent.TUTORIAL_STEP.SHAKE_KILL)
        {
            b_forceShakeInTutorial = true;
        }
        ShowHud(IN_GAME_HUD.TUTORIAL);
        tutorial_tutorialContent.ShowTutorial(step, Save.GetControllerType() == GameController.CONTROL_TYPE.SWIPE);
        GameController.PauseGame(true);
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlaySFX(SoundController.SFX.TUTORIAL_SHOW);
        }
    }
    /// <summary>
    /// Unpauses before the optional shake action. That action runs only after a SHAKE_KILL
    /// tutorial, when a DetectShake exists in the scene and GameController.IsPositive() is false.
    /// </summary>
    public void CloseTutorial()
    {
        tutorial_tutorialContent.CloseTutorial();
        ShowHud(IN_GAME_HUD.GAMEPLAY);
        GameController.PauseGame(false);
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
        if (b_forceShakeInTutorial)
        {
            b_forceShakeInTutorial = false;
            DetectShake ds = FindObjectOfType<DetectShake>();
            if (ds != null && !GameController.IsPositive())
            {
                ds.ShakeAction();
            }
        }
    }
    /// <summary>
    /// Clears the shake flag before the shared close path, so closing this way never triggers the
    /// shake action.
    /// </summary>
    public void CloseTutorial(bool fromShake)
    {
        b_forceShakeInTutorial = false;
        CloseTutorial();
    }

    public IN_GAME_HUD GetCurrentHud()
    {
        return enum_currentHud;
    }
}
