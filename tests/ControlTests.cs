/*
 * xUnit tests of both control schemes on LEVEL_01. BUTTONS is driven by hold and release commands;
 * SWIPE by "touch x y", "drag x y" and "lift", where a long hold runs, a short tap slashes and a
 * drag of a set length becomes a jump, stomp, dash or uppercut. The tests check the ninja's state,
 * position and facing, how a samurai wakes and attacks, and how the win and lose menus appear and
 * restart a level. MoveEnemiesAway clears the level so a run can reach its end undisturbed.
 */
using UnityEngine;
using Xunit;

public class ControlTests
{
    /// <summary>
    /// Short aliases for the two control types passed to Play.Level.
    /// </summary>
    private static readonly GameController.CONTROL_TYPE BUTTONS = GameController.CONTROL_TYPE.BUTTONS;
    private static readonly GameController.CONTROL_TYPE SWIPE = GameController.CONTROL_TYPE.SWIPE;

    private static Player Ninja()
    {
        return Play.Find<Player>("Player");
    }

    private static InGameHUD Hud()
    {
        return Play.Find<InGameHUD>();
    }

    // Out of every camera's sight, so they never wake.
    private static void MoveEnemiesAway()
    {
        // The win tests rely on this so that no enemy stops the run across the level.
        foreach (string name in new[] { "Samurai", "SkullGhost", "PatrolSamurai", "RedSamurai", "BlueSamurai", "Shooter" })
            Play.Find<Enemy>(name).transform.position = new Vector3(200f, 1f, 0f);
    }

    [Fact]
    public void ButtonsRunJumpAndSlash()
    {
        Play play = new Play().Level("LEVEL_01", BUTTONS);

        // Running from x 0 for 0.5 s ends between x 2.5 and 3.5, which is roughly 5 to 7 units a
        // second. Turning left for 0.3 s brings the ninja back to between 0.5 and 2.
        play.Run("hold right", "wait 0.5");
        Assert.Equal(Player.PLAYER_STATE.RUN, Ninja().GetPlayerState());
        Assert.InRange(Ninja().transform.position.x, 2.5f, 3.5f);
        play.Run("release right", "hold left", "wait 0.3");
        Assert.InRange(Ninja().transform.position.x, 0.5f, 2f);

        // A 0.3 s jump rises above y 3.5. One second after release the ninja is back on the ground
        // at y 1.
        play.Run("release left", "hold jump", "wait 0.3");
        Assert.Equal(Player.PLAYER_STATE.JUMP, Ninja().GetPlayerState());
        Assert.True(Ninja().transform.position.y > 3.5f);
        play.Run("release jump", "wait 1");
        Assert.Equal(1f, Ninja().transform.position.y, 2);

        play.Run("hold attack", "wait 0.1");
        Assert.Equal(Player.PLAYER_STATE.ATTACK_SLASH, Ninja().GetPlayerState());
    }

    [Fact]
    public void AHeldButtonActsOnceUntilPressedAgain()
    {
        Play play = new Play().Level("LEVEL_01", BUTTONS);

        // The slash ends within 0.5 s. The four checks below then cover another 0.4 s with the
        // button still held and find no second slash; only release and a fresh press start one.
        play.Run("hold attack", "wait 0.1");
        Assert.Equal(Player.PLAYER_STATE.ATTACK_SLASH, Ninja().GetPlayerState());
        play.Run("wait 0.4");
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(Player.PLAYER_STATE.IDLE, Ninja().GetPlayerState());
            play.Run("wait 0.1");
        }
        play.Run("release attack", "wait 0.05", "hold attack", "wait 0.1");
        Assert.Equal(Player.PLAYER_STATE.ATTACK_SLASH, Ninja().GetPlayerState());
    }

    [Fact]
    public void AHeldFingerRunsToItsHalfOfTheScreenAndATapSlashes()
    {
        Play play = new Play().Level("LEVEL_01", SWIPE);

        // At 0.1 s the touch has not yet started a run, so x is still 0. By 0.5 s the ninja is
        // running and has reached x 1 to 2.5. Lifting the finger stops it within 0.05 s.
        play.Run("touch 1000 300", "wait 0.1");
        Assert.Equal(0f, Ninja().transform.position.x);
        play.Run("wait 0.4");
        Assert.Equal(Player.PLAYER_STATE.RUN, Ninja().GetPlayerState());
        Assert.InRange(Ninja().transform.position.x, 1f, 2.5f);
        play.Run("lift", "wait 0.05");
        Assert.Equal(Player.PLAYER_STATE.IDLE, Ninja().GetPlayerState());

        // A touch at x 200 is on the other half of the screen, so the ninja runs left, back into
        // -0.5 to 1.
        play.Run("touch 200 300", "wait 0.5", "lift");
        Assert.InRange(Ninja().transform.position.x, -0.5f, 1f);

        // A touch lifted after 0.05 s counts as a tap, which slashes instead of running.
        play.Run("touch 1000 300", "wait 0.05", "lift", "wait 0.05");
        Assert.Equal(Player.PLAYER_STATE.ATTACK_SLASH, Ninja().GetPlayerState());
    }

    [Fact]
    public void SwipesJumpStompDashAndUppercut()
    {
        Play play = new Play().Level("LEVEL_01", SWIPE);

        // Each drag moves 100 pixels from (640, 300): up gives a jump, down in mid-air a stomp,
        // right a dash, and up-right an uppercut (ATTACK_DP). The one-second waits let each move
        // end before the next.
        play.Run("touch 640 300", "drag 650 400", "wait 0.2", "lift");
        Assert.Equal(Player.PLAYER_STATE.JUMP, Ninja().GetPlayerState());
        Assert.True(Ninja().transform.position.y > 3.5f);
        play.Run("touch 640 400", "drag 650 300", "wait 0.05", "lift");
        Assert.Equal(Player.PLAYER_STATE.ATTACK_STOMP, Ninja().GetPlayerState());
        play.Run("wait 1");

        play.Run("touch 640 300", "drag 740 310", "wait 0.05", "lift");
        Assert.Equal(Player.PLAYER_STATE.ATTACK_DASH, Ninja().GetPlayerState());
        play.Run("wait 1");

        play.Run("touch 640 300", "drag 740 400", "wait 0.05", "lift");
        Assert.Equal(Player.PLAYER_STATE.ATTACK_DP, Ninja().GetPlayerState());
        play.Run("wait 1");

        // 30 pixels is no swipe: the finger held runs
        play.Run("touch 640 300", "drag 670 300", "wait 0.3");
        Assert.Equal(Player.PLAYER_STATE.RUN, Ninja().GetPlayerState());
    }

    [Fact]
    public void ASwipesSideTurnsTheNinjaBeforeItsDashOrUppercut()
    {
        Play play = new Play().Level("LEVEL_01", SWIPE);
        Assert.True(Ninja().OrientationIsRight);

        // A 100-pixel drag to the left dashes the ninja left, turns it to face left, and carries
        // it past x -1 within 0.1 s.
        play.Run("touch 640 300", "drag 540 310", "wait 0.1");
        Assert.Equal(Player.PLAYER_STATE.ATTACK_DASH, Ninja().GetPlayerState());
        Assert.False(Ninja().OrientationIsRight);
        Assert.True(Ninja().transform.position.x < -1f);

        // A 0.3 s run on the right half turns the ninja right again. An up-left drag then gives an
        // uppercut that turns it back to face left.
        play.Run("lift", "wait 1", "touch 1000 300", "wait 0.3", "lift");
        Assert.True(Ninja().OrientationIsRight);
        play.Run("touch 640 300", "drag 560 420", "wait 0.1");
        Assert.Equal(Player.PLAYER_STATE.ATTACK_DP, Ninja().GetPlayerState());
        Assert.False(Ninja().OrientationIsRight);
    }

    [Fact]
    public void AnUpwardSwipeLeaningAwayFromAGrabbedWallWallJumps()
    {
        Play play = new Play().Level("LEVEL_01", SWIPE);
        // The ninja runs left for 1.5 s to a wall, then an up-left uppercut and a 0.3 s wait leave
        // it holding the wall.
        play.Run("touch 200 300", "wait 1.5", "lift", "touch 640 300", "drag 560 420", "wait 0.5", "lift", "wait 0.3");
        Assert.Equal(Player.PLAYER_STATE.WALL_GRAB, Ninja().GetPlayerState());
        Vector3 grab = Ninja().transform.position;

        // The up-right drag leans away from the wall on the left. The resulting wall jump carries
        // the ninja more than 0.5 up and more than 0.5 to the right of where it held on.
        play.Run("touch 640 300", "drag 680 420", "wait 0.2");
        Assert.Equal(Player.PLAYER_STATE.JUMP, Ninja().GetPlayerState());
        Assert.True(Ninja().transform.position.x > grab.x + 0.5f && Ninja().transform.position.y > grab.y + 0.5f);
    }

    [Fact]
    public void ASamuraiWaitsForTheCameraThenWalksToThePlayerAndAttacksInReach()
    {
        Play play = new Play().Level("LEVEL_01", BUTTONS);
        Enemy samurai = Play.Find<Enemy>("Samurai");

        play.Wait(1f);
        // After a full second the samurai is still at its starting x of 16, because it has not yet
        // been seen by the camera.
        Assert.Equal(16f, samurai.transform.position.x);

        foreach (float x in new[] { 7f, -6f })
        {
            samurai.transform.position = new Vector3(x, 1f, 0f);
            play.Wait(0.5f);
            // Waits up to 180 more frames for the attack. The samurai must stop 0.5 to 2.2 away
            // from the ninja and face it: right when it came from x -6, left when it came from x
            // 7.
            for (int i = 0; i < 3 * 60 && samurai.GetEnemyState() != Enemy.ENEMY_STATE.ATTACK; i++)
                play.Wait(Session.C_f_frameTime);
            Assert.Equal(Enemy.ENEMY_STATE.ATTACK, samurai.GetEnemyState());
            float distance = samurai.transform.position.x - Ninja().transform.position.x;
            Assert.InRange(System.Math.Abs(distance), 0.5f, 2.2f);
            Assert.Equal(x < 0f, samurai.OrientationIsRight);
        }
    }

    [Fact]
    public void ButtonsPlayALevelToAWin()
    {
        Play play = new Play().Level("LEVEL_01", BUTTONS);
        MoveEnemiesAway();

        // 11.5 s of running carries the ninja past x 64, the end of the level. The win menu shows
        // a second later.
        play.Run("hold right", "wait 11.5");
        Assert.True(Ninja().transform.position.x > 64f);
        play.Run("wait 1");
        Assert.True(Play.Shown(Hud().go_winHud));
        Assert.False(Play.Shown(Hud().go_loseHud));
    }

    [Fact]
    public void SwipesPlayALevelToAWin()
    {
        Play play = new Play().Level("LEVEL_01", SWIPE);
        MoveEnemiesAway();

        play.Run("touch 1000 300", "wait 11.5");
        Assert.True(Ninja().transform.position.x > 64f);
        play.Run("wait 1");
        Assert.True(Play.Shown(Hud().go_winHud));
        Assert.False(Play.Shown(Hud().go_loseHud));
    }

    [Fact]
    public void ButtonsPlayerDiesOfThreeSamuraiHitsAndRestartsFromTheLoseMenu()
    {
        Play play = new Play().Level("LEVEL_01", BUTTONS);
        Play.Find<Enemy>("Samurai").transform.position = new Vector3(7f, 1f, 0f);

        // A samurai placed at x 7 keeps attacking; the loop waits up to 720 frames for the third
        // hit to kill the ninja.
        for (int i = 0; i < 12 * 60 && Ninja().GetPlayerState() != Player.PLAYER_STATE.DEATH; i++)
            play.Wait(Session.C_f_frameTime);
        Assert.Equal(Player.PLAYER_STATE.DEATH, Ninja().GetPlayerState());
        Assert.False(Play.Shown(Hud().go_live1));
        play.Run("wait 2.5");
        Assert.True(Play.Shown(Hud().go_loseHud));
        Assert.False(Play.Shown(Hud().go_winHud));

        // The lose menu comes 2.5 s after the death. A restart then resets the level: three lives,
        // the start at (0, 1), and working controls.
        play.Run("click InGameHUD.RestartLevelFromDeath", "wait 1.7");
        Assert.True(Play.Shown(Hud().go_inGameHud));
        Assert.Equal(3, Ninja().GetLives());
        Assert.Equal(new Vector2(0f, 1f), (Vector2)Ninja().transform.position);
        play.Run("hold right", "wait 0.5");
        Assert.Equal(Player.PLAYER_STATE.RUN, Ninja().GetPlayerState());
    }

    [Fact]
    public void SwipesPlayerFallingBelowTheLevelDiesAndSeesTheLoseMenu()
    {
        Play play = new Play().Level("LEVEL_01", SWIPE);

        play.Run("touch 1000 300", "wait 0.5");
        // Moving the ninja to y -4.5 puts it below the level, and it dies within 0.1 s even though
        // the finger is still held.
        Ninja().transform.position = new Vector3(3f, -4.5f, 0f);
        play.Run("wait 0.1", "lift");
        Assert.Equal(Player.PLAYER_STATE.DEATH, Ninja().GetPlayerState());
        play.Run("wait 2.5");
        Assert.True(Play.Shown(Hud().go_loseHud));
        Assert.False(Play.Shown(Hud().go_winHud));
    }
}
