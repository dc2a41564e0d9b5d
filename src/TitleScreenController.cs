/*
 * Runs the title screen: the main, options and info panels, the option toggles, the language
 * switch and the way into play. Start syncs every indicator to the saved settings, unlocks the
 * first tutorial, hides all panels and fades into the main panel. Panel changes fade spr_fade in,
 * call ShowMenu, then fade it out again, and most buttons ignore presses while StaticMethods
 * reports a fade. Settings are written to Save first, and the indicators are then set from Save
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleScreenController : MonoBehaviour
{
    /// <summary>
    /// Which panel ShowMenu activates; VOID hides all three.
    /// </summary>
    public enum TITLE_MENUS
    {
        VOID,
        MAIN,
        OPTIONS,
        INFO
    }

    [Header("References")]
    public tk2dSprite spr_fade;
    public tk2dSprite spr_title;
    public GameObject go_mainButtons;
    public GameObject go_main;
    public GameObject go_options;
    public GameObject go_info;

    [Header("Loading")]
    public string str_introScene;

    [Header("Options Elements")]
    public GameObject go_swipeControl;
    public GameObject go_buttonControl;
    public GameObject go_bgmOnOff;
    public GameObject go_sfxOnOff;
    public GameObject go_vibrationOnOff;

    [Header("Localized Objects")]
    public GameObject go_flagEN;
    public GameObject go_flagPTBR;

    /// <summary>
    /// Language shown now; read from Save in Start and advanced by ChangeLanguage.
    /// </summary>
    private Save.LANGUAGE enum_currentLanguage;
    public List<LocalizedObj> list_locObjects = new List<LocalizedObj>();

    void Start ()
    {
        // Play bgm
        if (GlobalInfo.S_b_lastSceneIsTitleOrLevelSelect == false && SoundController.Instance != null)
        {
            SoundController.Instance.PlayBgm(SoundController.BGM.TITLE);
        }

        // Each of these objects is shown when its setting is off; for example, go_bgmOnOff is
        // active while background music is disabled.
        go_bgmOnOff.SetActive(!Save.GetBGMEnable());
        go_sfxOnOff.SetActive(!Save.GetSFXEnable());
        go_vibrationOnOff.SetActive(!Save.GetVibrationEnable());

        // Any controller type other than SWIPE shows the buttons indicator.
        if (Save.GetControllerType() == GameController.CONTROL_TYPE.SWIPE)
        {
            go_swipeControl.SetActive(true);
            go_buttonControl.SetActive(false);
        }
        else
        {
            go_swipeControl.SetActive(false);
            go_buttonControl.SetActive(true);
        }

        enum_currentLanguage = Save.GetCurrentLanguage();
        UpdateLocalizedObs();

        // Saved on every visit, so the first tutorial is always unlocked; SaveLevel keeps a better
        // stored rating.
        Save.SaveLevel(new Level()
        {
            enum_id = Level.LEVEL_ID.TUTORIAL_01,
            enum_rating = Level.RATING.NONE,
            b_unlocked = true
        });
        // All panels start hidden, and StartMain reveals the main one after the opening fade; if a
        // fade is already running, StartMain does nothing and they stay hidden.
        ShowMenu(TITLE_MENUS.VOID);

        StartMain();
    }

    public void ChangeLanguage()
    {
        // Steps through the languages before TOTAL and wraps back to the first.
        int next = (int)enum_currentLanguage + 1;
        if (next >= (int)Save.LANGUAGE.TOTAL)
        {
            next = 0;
        }
        enum_currentLanguage = (Save.LANGUAGE)next;
        // The choice is saved before the visible objects are refreshed.
        Save.SetCurrentLanguage(enum_currentLanguage);
        UpdateLocalizedObs();

        if(SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }

    public void UpdateLocalizedObs()
    {
        // A language without its own case shows the EN flag.
        switch (enum_currentLanguage)
        {
            case Save.LANGUAGE.EN:
                go_flagEN.gameObject.SetActive(true);
                go_flagPTBR.gameObject.SetActive(false);
                break;
            case Save.LANGUAGE.PT_BR:
                go_flagEN.gameObject.SetActive(false);
                go_flagPTBR.gameObject.SetActive(true);
                break;
            default:
                go_flagEN.gameObject.SetActive(true);
                go_flagPTBR.gameObject.SetActive(false);
                break;
        }

        // Every LocalizedObj in the list is refreshed, so each entry must be set.
        for(int i=0; i<list_locObjects.Count;++i)
        {
            list_locObjects[i].UpdateObj();
        }
    }

    public void Options()
    {
        if(StaticMethods.InFade())
        {
            return;
        }

        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }

        StartCoroutine(OptionsCoroutine());
    }

    IEnumerator OptionsCoroutine()
    {
        // The panel swap happens between the two 0.6 s fades; Info and GoToMain use the same
        // steps.
        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_fade, 0.6f, 0, 1));
        ShowMenu(TITLE_MENUS.OPTIONS);
        yield return StartCoroutine(StaticMethods.QuickFadeOutScreen(spr_fade, 0.6f, 1, 0));
    }

    public void Info()
    {
        if (StaticMethods.InFade())
        {
            return;
        }

        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }

        StartCoroutine(InfoCoroutine());
    }

    IEnumerator InfoCoroutine()
    {
        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_fade, 0.6f, 0, 1));
        ShowMenu(TITLE_MENUS.INFO);
        yield return StartCoroutine(StaticMethods.QuickFadeOutScreen(spr_fade, 0.6f, 1, 0));
    }

    public void GoToMain()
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

    IEnumerator GoToMainCoroutine()
    {
        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_fade, 0.6f, 0, 1));
        ShowMenu(TITLE_MENUS.MAIN);
        yield return StartCoroutine(StaticMethods.QuickFadeOutScreen(spr_fade, 0.6f, 1, 0));
    }

    public void StartMain()
    {
        if (StaticMethods.InFade())
        {
            return;
        }

        StartCoroutine(StartMainCoroutine());
    }

    IEnumerator StartMainCoroutine()
    {
        // Slower 1.5 s fades run in order: first the screen, then the title sprite, and only then
        // are the main buttons activated, about 3 s after Start.
        yield return StartCoroutine(StaticMethods.QuickFadeOutScreen(spr_fade, 1.5f, 1, 0));
        ShowMenu(TITLE_MENUS.MAIN);
        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_title, 1.5f, 0, 1));
        go_mainButtons.SetActive(true);
    }

    public void GoToPlay()
    {
        if (StaticMethods.InFade())
        {
            return;
        }

        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }

        StartCoroutine(LoadNextLevel());
    }

    IEnumerator LoadNextLevel()
    {
        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_fade, 0.6f, 0, 1));

        // A first game goes to Intro and clears the saved flag before loading, so later presses go
        // to LevelSelect.
        if (Save.GetFirstGame())
        {
            // False makes the next title or level-select visit start the title music again.
            GlobalInfo.S_b_lastSceneIsTitleOrLevelSelect = false;

            Save.SetFirstGame(false);
            AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync("Intro");
            yield return asyncLoadLevel;
        }
        else
        {
            // True stops LevelSelectController from restarting the title music that is already
            // playing.
            GlobalInfo.S_b_lastSceneIsTitleOrLevelSelect = true;

            AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync("LevelSelect");
            yield return asyncLoadLevel;
        }
    }

    public void TurnSound()
    {
        if (StaticMethods.InFade())
        {
            return;
        }

        // Flips the saved value, then sets the indicator from the newly saved value; TurnBGM and
        // TurnVibration work the same way.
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

    public void SwithControllers()
    {
        if (StaticMethods.InFade())
        {
            return;
        }

        // The save is read again for the second test, so at most one branch runs; an unknown type
        // changes nothing but still plays the button sound.
        if (Save.GetControllerType() == GameController.CONTROL_TYPE.SWIPE)
        {
            Save.SetControllerType(GameController.CONTROL_TYPE.BUTTONS);
            go_swipeControl.SetActive(false);
            go_buttonControl.SetActive(true);
        }
        else if (Save.GetControllerType() == GameController.CONTROL_TYPE.BUTTONS)
        {
            Save.SetControllerType(GameController.CONTROL_TYPE.SWIPE);
            go_swipeControl.SetActive(true);
            go_buttonControl.SetActive(false);
        }

        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }

    public void Facebook()
    {
        // Opens an external page through Application.OpenURL; unlike the other buttons, this one
        // and Politics have no fade check.
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }

        Application.OpenURL("https://social.example/game-page/");
    }

    public void Politics()
    {
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }

        Application.OpenURL("https://privacy.example/privacy-policy/");
    }

    public void ShowMenu(TITLE_MENUS menu)
    {
        // Exactly one panel ends up active, or none for VOID; a value outside the enum changes
        // nothing.
        switch(menu)
        {
            case TITLE_MENUS.MAIN:
                go_main.SetActive(true);
                go_options.SetActive(false);
                go_info.SetActive(false);
                break;
            case TITLE_MENUS.OPTIONS:
                go_main.SetActive(false);
                go_options.SetActive(true);
                go_info.SetActive(false);
                break;
            case TITLE_MENUS.INFO:
                go_main.SetActive(false);
                go_options.SetActive(false);
                go_info.SetActive(true);
                break;
            case TITLE_MENUS.VOID:
                go_main.SetActive(false);
                go_options.SetActive(false);
                go_info.SetActive(false);
                break;
        }
    }
}
