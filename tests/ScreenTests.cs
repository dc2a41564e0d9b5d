/*
 * Drives whole scenes through Play's session with text commands, then reads component fields and
 * the session's output. Commands used here are "wait", "click Class.Method" and "touch", "drag"
 * and "lift" at screen points. The output shows scene loads as "scene" lines and opened pages as
 * "url" lines. Each test builds a new Play and so starts with nothing saved. Within one test,
 * saved settings and statics carry across a second Start. Win and Die move the player into a
 * level's end states.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Puts the player at x 65, y 1, which the win assertions rely on as a level's goal. Two
    /// seconds lets the win HUD come up.
    /// </summary>
    private static void Win(Play play)
    {
        Play.Find<Player>().transform.position = new Vector3(65f, 1f, 0f);
        play.Run("wait 2");
    }

    /// <summary>
    /// Drops the player to y -10, below the level. Three seconds lets the lose HUD come up.
    /// </summary>
    private static void Die(Play play)
    {
        Play.Find<Player>().transform.position = new Vector3(3f, -10f, 0f);
        play.Run("wait 3");
    }

    [Fact]
    public void TheSplashShowsItsLogoThenGoesToMain()
    {
        // After one second the logo is fully opaque and Main is not loaded yet. By 2.1 seconds
        // Main has been loaded, so the switch falls between the two.
        Play play = new Play().Start("Splash");
        play.Run("wait 1");
        Assert.True(Play.Find<tk2dSprite>("Logo").color.a > 0.99f);
        Assert.DoesNotContain("scene Main", play.output.ToString());

        play.Run("wait 1.1");
        Assert.Contains("scene Main", play.output.ToString());
    }

    [Fact]
    public void TheTitlesPanelsSwapOnItsButtonsOnceItsOpeningIsOver()
    {
        // After two seconds the main panel is up but its buttons are not. The extra 1.5 seconds
        // ends the opening before any click.
        Play play = new Play().Start("Main");
        TitleScreenController title = Play.Find<TitleScreenController>();
        play.Run("wait 2");
        Assert.True(Play.Shown(title.go_main));
        Assert.False(Play.Shown(title.go_mainButtons));

        // Each 1.3-second wait lets a panel swap finish before the next click or check.
        play.Run("wait 1.5", "click TitleScreenController.Options", "wait 1.3");
        Assert.True(Play.Shown(title.go_options) && !Play.Shown(title.go_main));
        play.Run("click TitleScreenController.GoToMain", "wait 1.3", "click TitleScreenController.Info", "wait 1.3");
        Assert.True(Play.Shown(title.go_info) && !Play.Shown(title.go_main) && !Play.Shown(title.go_options));
        play.Run("click TitleScreenController.GoToMain", "wait 1.3");
        Assert.True(Play.Shown(title.go_mainButtons) && !Play.Shown(title.go_info));
    }

    [Fact]
    public void TheTitlesOptionsSwitchTheirMarkersAndAreSaved()
    {
        Play play = new Play().Start("Main");
        // Each switch is flipped once from its default. The asserts show that sound, music and
        // vibration start on and the controls start as swipe.
        play.Run("wait 3.5", "click TitleScreenController.Options", "wait 1.3", "click TitleScreenController.TurnSound",
            "click TitleScreenController.TurnBGM", "click TitleScreenController.TurnVibration", "click TitleScreenController.SwithControllers");
        Assert.False(Save.GetSFXEnable() || Save.GetBGMEnable() || Save.GetVibrationEnable());
        Assert.Equal(GameController.CONTROL_TYPE.BUTTONS, Save.GetControllerType());

        // A second Start in the same Play keeps what was saved, so the markers are set from saved
        // values. An OnOff marker is active while its switch is off.
        play.Start("Main").Run("wait 3.5");
        TitleScreenController title = Play.Find<TitleScreenController>();
        Assert.True(title.go_sfxOnOff.activeSelf && title.go_bgmOnOff.activeSelf && title.go_vibrationOnOff.activeSelf);
        Assert.True(title.go_buttonControl.activeSelf && !title.go_swipeControl.activeSelf);
        // The switch moves from buttons back to swipe, and the markers swap with it.
        play.Run("click TitleScreenController.SwithControllers");
        Assert.Equal(GameController.CONTROL_TYPE.SWIPE, Save.GetControllerType());
        Assert.True(title.go_swipeControl.activeSelf && !title.go_buttonControl.activeSelf);
    }

    [Fact]
    public void TheTitlesLanguageButtonTurnsTheFlagAndTheLocalizedObjects()
    {
        // Language starts as EN here. Each ChangeLanguage click moves EN to PT_BR and back again.
        Play play = new Play().Start("Main");
        play.Run("wait 3.5", "click TitleScreenController.Options", "wait 1.3");
        TitleScreenController title = Play.Find<TitleScreenController>();
        LocalizedObj label = Play.Find<LocalizedObj>("OptionsLabel");
        LocalizedObj credits = Play.Find<LocalizedObj>("Credits");
        Assert.True(Play.Shown(title.go_flagEN) && Play.Shown(label.go_en));

        play.Run("click TitleScreenController.ChangeLanguage");
        Assert.Equal(Save.LANGUAGE.PT_BR, Save.GetCurrentLanguage());
        Assert.True(Play.Shown(title.go_flagPTBR) && !Play.Shown(title.go_flagEN));
        Assert.True(Play.Shown(label.go_ptBr) && !Play.Shown(label.go_en));
        // Credits is checked with activeSelf, which holds even while its panel is not shown.
        Assert.True(credits.go_ptBr.activeSelf && !credits.go_en.activeSelf);

        play.Run("click TitleScreenController.ChangeLanguage");
        Assert.Equal(Save.LANGUAGE.EN, Save.GetCurrentLanguage());
        Assert.True(Play.Shown(title.go_flagEN) && Play.Shown(label.go_en) && !Play.Shown(label.go_ptBr));
    }

    [Fact]
    public void TheSystemLanguageIsTakenOnlyWhenNoneIsSaved()
    {
        Play play = new Play();
        Application.systemLanguage = SystemLanguage.Portuguese;
        play.Start("Main").Run("wait 0.1");
        Assert.Equal(Save.LANGUAGE.PT_BR, Save.GetCurrentLanguage());
        Assert.True(Play.Find<TitleScreenController>().go_flagPTBR.activeSelf);

        // A fresh Play clears the language chosen above. A saved EN then wins over the Portuguese
        // system language.
        play = new Play();
        Save.SetCurrentLanguage(Save.LANGUAGE.EN);
        Application.systemLanguage = SystemLanguage.Portuguese;
        play.Start("Main").Run("wait 0.1");
        Assert.Equal(Save.LANGUAGE.EN, Save.GetCurrentLanguage());
    }

    [Fact]
    public void TheTitlesLinksOpenTheirPages()
    {
        // The links open from the info panel, and each open is checked as a "url" line in the
        // output.
        Play play = new Play().Start("Main");
        play.Run("wait 3.5", "click TitleScreenController.Info", "wait 1.3", "click TitleScreenController.Facebook", "click TitleScreenController.Politics");
        Assert.Contains("url https://social.example/game-page/", play.output.ToString());
        Assert.Contains("url https://privacy.example/privacy-policy/", play.output.ToString());
    }

    [Fact]
    public void TheTitlesPlayGoesToTheIntroTheFirstTimeAndToTheLevelSelectAfter()
    {
        // The first Play press loads Intro. The 0.7-second wait covers the fade before the load.
        Play play = new Play().Start("Main");
        play.Run("wait 3.5", "click TitleScreenController.GoToPlay", "wait 0.7");
        Assert.Contains("scene Intro", play.output.ToString());

        // The same Play keeps state from the first pass, and that state sends the second press to
        // LevelSelect.
        play.Start("Main").Run("wait 3.5", "click TitleScreenController.GoToPlay", "wait 0.7");
        Assert.Contains("scene LevelSelect", play.output.ToString());
    }

    [Fact]
    public void TheIntrosFirstTapCompletesTheTextAndTheSecondLoadsTheFirstTutorial()
    {
        // Two seconds in, the intro text is only partly typed.
        Play play = new Play().Start("Intro");
        play.Run("wait 2");
        tk2dTextMesh text = Play.Find<IntroController>().txt_text;
        Assert.NotEmpty(text.text);
        Assert.False(text.text.EndsWith("REVENGE!"));

        // The first Finish completes the text and does not leave the scene.
        play.Run("click IntroController.Finish", "wait 2");
        Assert.EndsWith("REVENGE!", text.text);
        Assert.DoesNotContain("scene TUTORIAL_01", play.output.ToString());

        // The next Finish clicks end in the first tutorial being loaded, and its record is saved
        // unlocked.
        play.Run("click IntroController.Finish", "wait 0.5", "click IntroController.Finish", "wait 0.6");
        Assert.Contains("scene TUTORIAL_01", play.output.ToString());
        Assert.True(Save.GetSavedLevel(Level.LEVEL_ID.TUTORIAL_01).b_unlocked);
    }

    [Fact]
    public void TheLevelSelectPagesWithItsArrowsAndWithSwipes()
    {
        // Pages are 20 units apart on the camera's x: page 0 at 0, page 1 at 20, page 2 at 40. The
        // Previous arrow is hidden on the first page.
        Play play = new Play().Start("LevelSelect");
        play.Run("wait 0.7");
        LevelSelectController select = Play.Find<LevelSelectController>();
        Transform camera = select.go_camera.transform;
        Assert.False(Play.Shown(select.go_previous));

        play.Run("click LevelSelectController.Next", "wait 0.6");
        Assert.Equal(20f, camera.position.x, 3);
        Assert.True(Play.Shown(select.list_titles[1]) && !Play.Shown(select.list_titles[0]) && Play.Shown(select.go_previous));
        // A leftward drag from x 900 to 300 turns to the next page, the same as Next.
        play.Run("touch 900 360", "drag 300 360", "lift", "wait 0.6");
        Assert.Equal(40f, camera.position.x, 3);
        // A rightward drag goes back to page 1, and Previous then goes back to page 0.
        play.Run("touch 300 360", "drag 900 360", "lift", "wait 0.6", "click LevelSelectController.Previous", "wait 0.6");
        Assert.Equal(0f, camera.position.x, 3);
        Assert.True(Play.Shown(select.list_titles[0]) && !Play.Shown(select.go_previous));
    }

    [Fact]
    public void TheLevelSelectOpensOnTheLastPlayedPageAndKeepsToItsPages()
    {
        // A saved last level of LEVEL_30 opens the camera at x 60. That is the last page, since
        // Next is hidden there.
        Play play = new Play();
        Save.SetLastLevel(Level.LEVEL_ID.LEVEL_30);
        play.Start("LevelSelect").Run("wait 0.7");
        LevelSelectController select = Play.Find<LevelSelectController>();
        Transform camera = select.go_camera.transform;
        Assert.Equal(60f, camera.position.x, 3);
        Assert.False(Play.Shown(select.go_next));

        // Neither Next on the last page nor a mostly vertical drag moves the camera.
        play.Run("click LevelSelectController.Next", "touch 600 100", "drag 640 600", "lift", "wait 0.6");
        Assert.Equal(60f, camera.position.x, 3);
        // The two Previous clicks come with no wait between them, yet the camera moves one page,
        // from 60 to 40. A click made while the page is still moving is not counted.
        play.Run("click LevelSelectController.Previous", "click LevelSelectController.Previous", "wait 1.2");
        Assert.Equal(40f, camera.position.x, 3);
    }

    [Fact]
    public void ALevelButtonOpensItsLevelOnlyWhenUnlocked()
    {
        // Only TUTORIAL_01 is saved unlocked, so only its button is shown.
        Play play = new Play();
        Save.SaveLevel(new Level { enum_id = Level.LEVEL_ID.TUTORIAL_01, b_unlocked = true });
        play.Start("LevelSelect").Run("wait 0.7");
        Assert.True(Play.Shown(Play.Find<LevelSelectButton>("TUTORIAL_01").go_btn));
        Assert.False(Play.Shown(Play.Find<LevelSelectButton>("TUTORIAL_02").go_btn));

        // Clicking the locked button loads nothing, while the unlocked one loads its level.
        play.Run("click LevelSelectButton.GoToLevel TUTORIAL_02", "wait 0.7");
        Assert.DoesNotContain("scene TUTORIAL_02", play.output.ToString());
        play.Run("click LevelSelectButton.GoToLevel TUTORIAL_01", "wait 0.7");
        Assert.Contains("scene TUTORIAL_01", play.output.ToString());
    }

    [Fact]
    public void TheLevelSelectGoesBackToTheTitle()
    {
        Play play = new Play().Start("LevelSelect");
        // GoToTitle returns to Main after its 0.7-second fade.
        play.Run("wait 0.7", "click LevelSelectController.GoToTitle", "wait 0.7");
        Assert.Contains("scene Main", play.output.ToString());
    }

    [Fact]
    public void TheHudsPauseMenuPausesSwitchesTheOptionsAndReturns()
    {
        // Level has already waited out the opening fade, so the HUD takes clicks at once.
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        InGameHUD hud = Play.Find<InGameHUD>();
        play.Run("click InGameHUD.PauseGame");
        Assert.True(GameController.IsPaused() && Play.Shown(hud.go_pauseHud) && !Play.Shown(hud.go_inGameHud));

        // Each switch is flipped once, turning it off, and each OnOff marker then shows.
        play.Run("click InGameHUD.TurnSound", "click InGameHUD.TurnBGM", "click InGameHUD.TurnVibration");
        Assert.True(Play.Shown(hud.go_sfxOnOff) && Play.Shown(hud.go_bgmOnOff) && Play.Shown(hud.go_vibrationOnOff));
        Assert.False(Save.GetSFXEnable() || Save.GetBGMEnable() || Save.GetVibrationEnable());
        play.Run("click InGameHUD.ReturnToGame");
        Assert.True(!GameController.IsPaused() && Play.Shown(hud.go_inGameHud) && !Play.Shown(hud.go_pauseHud));
    }

    [Fact]
    public void TheHudsPauseMenuRestartsTheLevelOrGoesToTheLevelSelect()
    {
        // The player is moved to x 10 so the restart can be seen to put it back at x 0.
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.SWIPE);
        Player player = Play.Find<Player>();
        player.transform.position = new Vector3(10f, 1f, 0f);
        // Restart is clicked from the pause menu. After 1.7 seconds the game is unpaused and back
        // in play.
        play.Run("click InGameHUD.PauseGame", "click InGameHUD.RestartLevel", "wait 1.7");
        Assert.Equal(0f, player.transform.position.x);
        Assert.True(!GameController.IsPaused() && Play.Shown(Play.Find<InGameHUD>().go_inGameHud));
        Assert.Equal(GameController.GAME_STATE.IN_GAME, Play.Find<GameController>().GetGameState());

        play.Run("click InGameHUD.PauseGame", "click InGameHUD.LevelSelect", "wait 0.7");
        Assert.Contains("scene LevelSelect", play.output.ToString());
    }

    [Fact]
    public void TheHudsWinMenuRestartsGoesToTheNextLevelOrToTheLevelSelect()
    {
        // Winning LEVEL_01 saves LEVEL_02 as unlocked, as well as showing the win HUD.
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.SWIPE);
        Win(play);
        InGameHUD hud = Play.Find<InGameHUD>();
        Assert.True(Play.Shown(hud.go_winHud) && Play.Shown(hud.go_buttons));
        Assert.True(Save.GetSavedLevel(Level.LEVEL_ID.LEVEL_02).b_unlocked);

        // Restarting from the win hides the win buttons and starts the music again.
        play.Run("click InGameHUD.RestartLevelFromWin", "wait 1.7");
        Assert.Equal(0f, Play.Find<Player>().transform.position.x);
        Assert.True(Play.Shown(hud.go_inGameHud) && !Play.Shown(hud.go_buttons));
        Assert.True(SoundController.Instance.audio_bgm.isPlaying);

        Win(play);
        play.Run("click InGameHUD.GoToNext", "wait 0.7");
        Assert.Contains("scene LEVEL_02", play.output.ToString());
        // The 1.1-second wait covers LEVEL_02's opening fade, as Level does, before the player is
        // moved to x 65 again.
        play.Run("wait 1.1");
        Win(play);
        play.Run("click InGameHUD.LevelSelectFromWin", "wait 0.7");
        Assert.Contains("scene LevelSelect", play.output.ToString());
    }

    [Fact]
    public void TheHudsLoseMenuRestartsOrGoesToTheLevelSelectAndCannotBePaused()
    {
        // After a death, PauseGame shows no pause menu and does not pause the game.
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.SWIPE);
        Die(play);
        InGameHUD hud = Play.Find<InGameHUD>();
        play.Run("click InGameHUD.PauseGame");
        Assert.True(Play.Shown(hud.go_loseHud) && !Play.Shown(hud.go_pauseHud) && !GameController.IsPaused());

        play.Run("click InGameHUD.RestartLevelFromDeath", "wait 1.7");
        // The restart puts the player back at the start point, (0, 1).
        Assert.Equal(new Vector2(0f, 1f), (Vector2)Play.Find<Player>().transform.position);
        Assert.True(Play.Shown(hud.go_inGameHud) && !Play.Shown(hud.go_loseHud));

        Die(play);
        // The lose HUD uses the same LevelSelect method as the pause menu.
        play.Run("click InGameHUD.LevelSelect", "wait 0.7");
        Assert.Contains("scene LevelSelect", play.output.ToString());
    }

    [Fact]
    public void TheEndingCompletesItsTextOpensTheRatingPageAndGoesToMain()
    {
        // At three seconds CompleteText leaves the text empty and Finish hidden, so typing has not
        // started yet.
        Play play = new Play().Start("Ending");
        EndingController ending = Play.Find<EndingController>();
        play.Run("wait 3", "click EndingController.CompleteText");
        Assert.Empty(ending.txt_text.text);
        Assert.False(Play.Shown(ending.go_goToMain));

        // At 5.5 seconds the same click completes the text and shows both the rating and Finish
        // buttons.
        play.Run("wait 2.5", "click EndingController.CompleteText");
        Assert.EndsWith("Soon the fight will continue!", ending.txt_text.text);
        Assert.True(Play.Shown(ending.go_rating) && Play.Shown(ending.go_goToMain));
        // Rating writes a "url" line. Finish loads Main after a 1.1-second fade.
        play.Run("click EndingController.Rating", "click EndingController.Finish", "wait 1.1");
        Assert.Contains("url market://details?id=com.example.shakeninja", play.output.ToString());
        Assert.Contains("scene Main", play.output.ToString());
    }

    [Fact]
    public void TheEndingsTextTypedToItsEndIsNotCompletedAgainDuringTheFadeToMain()
    {
        Play play = new Play().Start("Ending");
        EndingController ending = Play.Find<EndingController>();
        // By 28 seconds the text has typed to its end. CompleteText during the fade after Finish
        // must not bring the buttons back.
        play.Run("wait 28", "click EndingController.Finish", "wait 0.3", "click EndingController.CompleteText", "wait 1");
        Assert.False(Play.Shown(ending.go_rating) || Play.Shown(ending.go_goToMain));
        Assert.Contains("scene Main", play.output.ToString());
    }

    [Fact]
    public void WinningTheLastMissionLeadsToTheEnding()
    {
        // LEVEL_36 is the last mission, and its GoToNext loads Ending instead of another level.
        Play play = new Play().Level("LEVEL_36", GameController.CONTROL_TYPE.SWIPE);
        Win(play);
        play.Run("click InGameHUD.GoToNext", "wait 0.7");
        Assert.Contains("scene Ending", play.output.ToString());
    }
}
