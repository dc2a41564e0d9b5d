/*
 * xUnit tests of the level rules. They cover the item bar filled by the coin, the win sequence
 * with its saved rating and unlock, resets on restart, the bar cost of a hit, platforms that hold
 * only in one polarity, camera shake on the "Shake" transform, the jolt that flips polarity with a
 * cooldown and is ignored while paused, the full-bar pulse, close-range bullets and tutorial
 * pauses. Put moves any component's object to x, y with z set to 0. GetItem and ShakeCam are
 * sometimes called directly instead of through play.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    private static Player Ninja()
    {
        return Play.Find<Player>("Player");
    }

    private static GameController Game()
    {
        return Play.Find<GameController>();
    }

    private static InGameHUD Hud()
    {
        return Play.Find<InGameHUD>();
    }

    private static void Put(Component c, float x, float y)
    {
        c.transform.position = new Vector3(x, y, 0f);
    }

    [Fact]
    public void RunningThroughTheCoinRaisesTheBar()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);

        play.Run("hold right", "wait 1.5");
        // In LEVEL_01 one coin is worth 1/65 of the bar. The first HUD bar's clip is that value
        // divided by 0.33: 1/65 / 0.33 ≈ 0.0466.
        Assert.Equal(1f / 65f, Game().GetCurrentBarValue(), 4);
        Assert.False(Play.Shown(Play.Find<Item>("Coin").go_content));
        Assert.Equal(1f / 65f / 0.33f, Hud().cliped_bar1.clipTopRight.x, 3);
    }

    [Fact]
    public void OnlyThePlayersBodyTakesTheCoin()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        // From x 4.5 the slash reaches the coin, but only the ninja's body collects it, so the
        // coin stays and the bar remains 0.
        Put(Ninja(), 4.5f, 1f);

        play.Run("hold attack", "wait 0.25");
        Assert.Equal(Player.PLAYER_STATE.ATTACK_SLASH, Ninja().GetPlayerState());
        play.Run("release attack", "wait 0.2");
        Assert.True(Play.Shown(Play.Find<Item>("Coin").go_content));
        Assert.Equal(0f, Game().GetCurrentBarValue());
    }

    [Fact]
    public void ReachingTheEndShowsTheWinMenuAndSavesTheRatingAndTheNextLevel()
    {
        Play play = new Play().Level("TUTORIAL_01", GameController.CONTROL_TYPE.BUTTONS);
        // Each enemy is placed within slash reach and killed. The ninja then runs on and the
        // tutorial popup is closed, after which the bar reads 11/25 = 0.44.
        foreach (string name in new[] { "Samurai", "Shooter" })
        {
            Put(Play.Find<Enemy>(name), 2.05f, 1f);
            play.Run("hold attack", "wait 0.1", "release attack", "wait 0.3");
            Assert.Equal(Enemy.ENEMY_STATE.DEATH, Play.Find<Enemy>(name).GetEnemyState());
        }
        play.Run("hold right", "wait 1", "click InGameHUD.CloseTutorial", "wait 1", "release right");
        Assert.Equal(11f / 25f, Game().GetCurrentBarValue(), 4);

        // Starting from x 63.5, a 0.3 s run reaches the end. The game state and save data update
        // at once (rating B, TUTORIAL_02 unlocked), but the win menu with its B mark appears only
        // within the next 3 s.
        Put(Ninja(), 63.5f, 1f);
        play.Run("hold right", "wait 0.3");
        Assert.Equal(GameController.GAME_STATE.OUT_GAME, Game().GetGameState());
        Assert.Equal(Level.RATING.B, Save.GetSavedLevel(Level.LEVEL_ID.TUTORIAL_01).enum_rating);
        Assert.True(Save.GetSavedLevel(Level.LEVEL_ID.TUTORIAL_02).b_unlocked);
        play.Run("wait 3");
        Assert.True(Play.Shown(Hud().go_winHud));
        Assert.True(Play.Shown(Hud().go_b));
        Assert.True(Play.Shown(Hud().go_buttons));
    }

    [Fact]
    public void AfterARestartTheCoinAndTheEndWorkAgain()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        play.Run("hold right", "wait 1.5", "release right");
        Put(Ninja(), 63.5f, 1f);
        play.Run("hold right", "wait 0.3", "release right", "wait 2");
        Assert.True(Play.Shown(Hud().go_winHud));

        // The restart returns the ninja to x 0, empties the bar and brings the coin back. A second
        // run must then score 1/65 and win again.
        play.Run("click InGameHUD.RestartLevelFromWin", "wait 1.7");
        Assert.True(Play.Shown(Hud().go_inGameHud));
        Assert.Equal(0f, Ninja().transform.position.x);
        Assert.Equal(0f, Game().GetCurrentBarValue());
        Assert.True(Play.Shown(Play.Find<Item>("Coin").go_content));

        play.Run("hold right", "wait 1.5", "release right");
        Assert.Equal(1f / 65f, Game().GetCurrentBarValue(), 4);
        Put(Ninja(), 63.5f, 1f);
        play.Run("hold right", "wait 0.3", "release right", "wait 2");
        Assert.True(Play.Shown(Hud().go_winHud));
    }

    [Fact]
    public void AHitCostsTheBarButNeverTakesItBelowZero()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        Enemy samurai = Play.Find<Enemy>("Samurai");
        Put(samurai, 7f, 1f);
        // Waits up to 240 frames for the first hit. Lives fall from 3 to 2, and the bar, which was
        // empty, stays at 0 instead of going negative.
        for (int i = 0; i < 4 * 60 && Ninja().GetLives() == 3; i++)
            play.Wait(Session.C_f_frameTime);
        Assert.Equal(2, Ninja().GetLives());
        Assert.Equal(0f, Game().GetCurrentBarValue());

        // With the samurai gone, the ninja runs right for 1.8 s and collects the coin.
        Put(samurai, 200f, 1f);
        play.Run("wait 1", "hold right", "wait 1.8");
        Assert.Equal(1f / 65f, Game().GetCurrentBarValue(), 4);
    }

    [Fact]
    public void ThePlatformOfThePlayersPolarityHoldsAndTheOtherIsPassedThrough()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        Put(Play.Find<Enemy>("Samurai"), 200f, 1f);

        // At x 30 a fall from y 4 goes through to the ground at y 1, while at x 24 it stops on a
        // platform at 3.5.
        Put(Ninja(), 30f, 4f);
        play.Wait(1f);
        Assert.Equal(1f, Ninja().transform.position.y, 2);

        Put(Ninja(), 24f, 4f);
        play.Wait(1f);
        Assert.Equal(3.5f, Ninja().transform.position.y, 2);

        // After the polarity flips, the ninja standing on the platform at x 24 drops through it to
        // y 1, and the platform at x 30 now holds at 3.5.
        play.Run("shake", "wait 1");
        Assert.False(GameController.IsPositive());
        Assert.Equal(1f, Ninja().transform.position.y, 2);

        Put(Ninja(), 30f, 4f);
        play.Wait(1f);
        Assert.Equal(3.5f, Ninja().transform.position.y, 2);
    }

    [Fact]
    public void AStompShakesTheCameraAndPutsItBack()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        Transform shake = Play.Find<Screenshake>("Shake").transform;

        // The ninja jumps and then stomps. The loop waits up to 60 frames for the shake offset to
        // move off 0, by which time the ninja is back below y 1.5.
        play.Run("hold jump", "wait 0.3", "release jump", "hold stomp", "wait 0.1", "release stomp");
        Assert.Equal(Player.PLAYER_STATE.ATTACK_STOMP, Ninja().GetPlayerState());
        for (int i = 0; i < 60 && shake.localPosition.y == 0f; i++)
            play.Wait(Session.C_f_frameTime);
        Assert.NotEqual(0f, shake.localPosition.y);
        Assert.True(Ninja().transform.position.y < 1.5f);

        // 0.5 s later the offset is exactly zero, not just close to it.
        play.Run("wait 0.5");
        Assert.Equal(Vector3.zero, shake.localPosition);
    }

    [Fact]
    public void AShakeDuringAShakeStillEndsAtRest()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        Transform shake = Play.Find<Screenshake>("Shake").transform;

        // The second shake starts 0.1 s into the first. The camera is still offset at 0.3 s and
        // back exactly at zero by 0.8 s.
        Game().ShakeCam();
        play.Wait(0.1f);
        Game().ShakeCam();
        play.Wait(0.2f);
        Assert.NotEqual(0f, shake.localPosition.y);
        play.Wait(0.5f);
        Assert.Equal(Vector3.zero, shake.localPosition);
    }

    [Fact]
    public void AJoltSwitchesThePolarityOncePerCooldownAndNotWhilePaused()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);

        // The second of two back-to-back jolts falls within the cooldown, so the polarity flips
        // only once. A jolt 0.3 s later flips it back.
        play.Run("shake", "shake");
        Assert.False(GameController.IsPositive());
        play.Run("wait 0.3", "shake");
        Assert.True(GameController.IsPositive());

        // While paused the jolt is ignored. After the game resumes, the next jolt flips the
        // polarity.
        play.Run("wait 0.3", "click InGameHUD.PauseGame", "shake");
        Assert.True(GameController.IsPositive());
        play.Run("click InGameHUD.ReturnToGame", "shake");
        Assert.False(GameController.IsPositive());
    }

    [Fact]
    public void AShakeHoldsItsOffsetWhileTheGameIsPaused()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        Transform shake = Play.Find<Screenshake>("Shake").transform;

        Game().ShakeCam();
        play.Run("wait 0.1", "click InGameHUD.PauseGame");
        // Pausing freezes the offset exactly for a whole second. After resuming, the shake goes on
        // and settles at zero within 0.6 s.
        Vector3 offset = shake.localPosition;
        Assert.NotEqual(Vector3.zero, offset);
        play.Run("wait 1");
        Assert.Equal(offset, shake.localPosition);

        play.Run("click InGameHUD.ReturnToGame", "wait 0.1");
        Assert.NotEqual(Vector3.zero, shake.localPosition);
        play.Run("wait 0.5");
        Assert.Equal(Vector3.zero, shake.localPosition);
    }

    [Fact]
    public void AHitTakenAfterTheFullBarPulsesLeavesTheBarsWhite()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        // Each GetItem raises the bar, 1/65 at a time in LEVEL_01, so the loop stops after about
        // 65 calls.
        while (Game().GetCurrentBarValue() < 1f)
            Game().GetItem();
        play.Run("wait 0.3");
        // 0.3 s after the bar fills, the full-bar effect is running and the first bar is tinted,
        // with green below 0.9.
        Assert.True(Hud().fb_fullBar.IsEnabled());
        Assert.True(Hud().cliped_bar1.color.g < 0.9f);

        Put(Play.Find<Enemy>("Samurai"), 7f, 1f);
        // A samurai hit (lives 3 to 2, waited for up to 240 frames) stops the effect. All three
        // bars end pure white, and the bar's color is printed if the check fails.
        for (int i = 0; i < 4 * 60 && Ninja().GetLives() == 3; i++)
            play.Wait(Session.C_f_frameTime);
        play.Run("wait 0.1");
        Assert.False(Hud().fb_fullBar.IsEnabled());
        foreach (tk2dClippedSprite bar in new[] { Hud().cliped_bar1, Hud().cliped_bar2, Hud().cliped_bar3 })
            Assert.True(bar.color.r == 1f && bar.color.g == 1f && bar.color.b == 1f, bar.color.ToString());
    }

    [Fact]
    public void ABulletSentIntoTheNinjaRightInFrontOfTheShooterHurtsIt()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        // At x 1.5 the shooter's bullet appears about one unit in front of it, almost on the ninja
        // at x 0. The ninja must still lose a life within 180 frames.
        Put(Play.Find<Enemy>("Shooter"), 1.5f, 1f);

        for (int i = 0; i < 3 * 60 && Ninja().GetLives() == 3; i++)
            play.Wait(Session.C_f_frameTime);
        Assert.Equal(2, Ninja().GetLives());
        Assert.True(Play.Shown(Play.Find<Bullet>("Bullet1").gameObject));
    }

    [Fact]
    public void TheShakeKillStepTurnsFireOnForTheFireSamuraiThatRunsAtTheNinja()
    {
        Play play = new Play().Level("TUTORIAL_03", GameController.CONTROL_TYPE.BUTTONS);
        Put(Play.Find<Enemy>("Samurai"), 200f, 1f);
        // The ninja runs into TUTORIAL_03 and jolts, so the polarity is negative. Moved to x 25,
        // it runs into the SHAKE_KILL tutorial step, which pauses the game; closing that step sets
        // the polarity back to positive.
        play.Run("hold right", "wait 1", "release right", "shake");
        Assert.False(GameController.IsPositive());

        Put(Ninja(), 25f, 1f);
        play.Run("hold right", "wait 0.5", "release right");
        Assert.True(GameController.IsPaused());
        Assert.Equal(TutorialContent.TUTORIAL_STEP.SHAKE_KILL, Hud().tutorial_tutorialContent.GetCurrentTutorialStep());
        play.Run("click InGameHUD.CloseTutorial");
        Assert.True(GameController.IsPositive());

        // The patrol turns at the ends of its platform; the fire samurai runs left at the ninja.
        Enemy patrol = Play.Find<Enemy>("PatrolSamurai");
        Enemy red = Play.Find<Enemy>("RedSamurai");
        play.Run("hold right", "wait 0.5", "release right");
        bool turned = false;
        // The loop runs until the red samurai is within 2.6 of the ninja, for at most 180 frames.
        // Meanwhile the patrol must face right at least once and stay on its platform at y 3.5.
        for (int i = 0; i < 3 * 60 && red.transform.position.x - Ninja().transform.position.x > 2.6f; i++)
        {
            play.Wait(Session.C_f_frameTime);
            turned |= patrol.OrientationIsRight;
        }
        Assert.True(turned);
        Assert.Equal(3.5f, patrol.transform.position.y, 2);
        Assert.Equal(Enemy.ENEMY_STATE.RUN, red.GetEnemyState());
        // A slash kills the running red samurai before it lands a hit, so lives stay at 3.
        play.Run("hold attack", "wait 0.1", "release attack", "wait 0.3");
        Assert.Equal(Enemy.ENEMY_STATE.DEATH, red.GetEnemyState());
        Assert.Equal(3, Ninja().GetLives());
    }

    [Fact]
    public void AJoltOnTheShakeTutorialClosesIt()
    {
        Play play = new Play().Level("TUTORIAL_03", GameController.CONTROL_TYPE.BUTTONS);

        // One second of running reaches a tutorial pause. A jolt closes it, resumes the game and
        // brings back the in-game HUD.
        play.Run("hold right", "wait 1", "release right");
        Assert.True(GameController.IsPaused());
        play.Run("shake");
        Assert.False(GameController.IsPaused());
        Assert.True(Play.Shown(Hud().go_inGameHud));
    }
}
