/*
 * Covers cases where a level, an enemy or a hit could go wrong. These are a locked level, the
 * first route for a new player, samurai near a ledge, a platform that WallCheck authorizes, and
 * the spark on a landed slash. Each level test moves enemies or changes their fields before the
 * engine runs, and then checks positions or visibility.
 */
using UnityEngine;
using Xunit;

public class SlipTests
{
    [Fact]
    public void ALockedLevelShowsBlockedAndDoesNotOpen()
    {
        // Nothing is saved, so LEVEL_02 is locked.
        Play play = new Play().Start("LevelSelect");
        play.Run("wait 1", "click LevelSelectButton.GoToLevel LEVEL_02", "wait 1");

        LevelSelectButton button = Play.Find<LevelSelectButton>("LEVEL_02");
        Assert.DoesNotContain("scene LEVEL_02", play.output.ToString());
        // A locked button shows the blocked sprite and hides its button object.
        Assert.Equal("rating_blocked", button.spr_levelSprite.CurrentSprite.name);
        Assert.False(Play.Shown(button.go_btn));
    }

    [Fact]
    public void ANewPlayerFindsOnlyTheFirstTutorialOpen()
    {
        // Runs the whole first route: title, intro, first tutorial and then the level select
        // through the pause menu. After it, only the first tutorial is open.
        Play play = new Play().Start("Main");
        play.Run("wait 3.5", "click TitleScreenController.GoToPlay", "wait 1",
            "click IntroController.Finish", "click IntroController.Finish", "wait 2.5",
            "click InGameHUD.PauseGame", "click InGameHUD.LevelSelect", "wait 1");

        Assert.True(Play.Shown(Play.Find<LevelSelectButton>("TUTORIAL_01").go_btn));
        Assert.False(Play.Shown(Play.Find<LevelSelectButton>("TUTORIAL_02").go_btn));
    }

    [Fact]
    public void ASamuraiHeadingLeftTurnsRoundAtALedge()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        // Each walks left (the player is left of it) along a platform, 22..26 and 28..32, top y 2.5.
        SamuraiIA run = OnPlatform("Samurai", SamuraiIA.SOLDIER_MOVEMENT_TYPE.FIXED_PLAYER_RUN, 24f);
        // Two move types are checked on separate platforms so that neither samurai gets in the
        // other's way.
        SamuraiIA flip = OnPlatform("BlueSamurai", SamuraiIA.SOLDIER_MOVEMENT_TYPE.WALL_FLIP, 30f);
        // Three seconds of walking left is enough to reach a platform's edge. A y above 3 means
        // the samurai is still on top, at 2.5.
        play.Wait(3f);

        foreach (SamuraiIA ia in new SamuraiIA[] { run, flip })
            Assert.True(ia.transform.position.y > 3f, ia.gameObject.name + " fell off at " + ia.transform.position);
    }

    /// <summary>
    /// Places the named samurai one unit above a platform top with the given move type. The false
    /// orientation and forced start are the settings the walking-left case above relies on.
    /// </summary>
    private static SamuraiIA OnPlatform(string name, SamuraiIA.SOLDIER_MOVEMENT_TYPE move, float x)
    {
        SamuraiIA ia = Play.Find<SamuraiIA>(name);
        ia.enum_iaMoveType = move;
        ia.b_wallFlipStartOrientation = false;
        ia.b_forceStart = true;
        ia.transform.position = new Vector3(x, 3.5f, 0f);
        return ia;
    }

    [Fact]
    public void AnAuthorizedPlatformHoldsTheEnemyAgain()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        // The samurai stands still above the fire platform, whose solid is the tagged collider.
        Collider platform = Play.Find<GroundController>("PlatformFire").collider_realCollider;
        // The tag must match str_wallCheckTag so the check treats this collider as a platform.
        platform.gameObject.tag = "Platform";
        SamuraiIA ia = Play.Find<SamuraiIA>("Samurai");
        ia.enum_iaMoveType = SamuraiIA.SOLDIER_MOVEMENT_TYPE.STAY;
        ia.b_forceStart = true;
        ia.transform.position = new Vector3(24f, 4.5f, 0f);
        WallCheck check = ia.gameObject.AddComponent<WallCheck>();
        check.enemy_myEnemy = ia.enemy_myMaster;
        check.str_wallCheckTag = "Platform";

        // Both calls return true on the same collider: it is first ignored, then authorized again.
        Assert.True(check.IgnorePlatform(platform));
        Assert.True(check.AuthorizePlatform(platform));
        play.Wait(1.5f);

        // Starting at 4.5, the samurai comes to rest at 3.5, which shows the authorized platform
        // holds it.
        Assert.Equal(3.5f, ia.transform.position.y, 2);
    }

    [Fact]
    public void ASlashThatLandsShowsASparkAtTheBlade()
    {
        Play play = new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
        // Puts the samurai at x 2.5, near the player's start, so one slash reaches it.
        Play.Find<SamuraiIA>("Samurai").transform.position = new Vector3(2.5f, 1f, 0f);
        tk2dSpriteAnimator spark = Play.Find<tk2dSpriteAnimator>("Spark1");
        Assert.False(Play.Shown(spark.gameObject));

        // The slash is held for 0.1 seconds, and 0.2 seconds more lets the spark appear.
        play.Run("hold attack", "wait 0.1", "release attack", "wait 0.2");

        Assert.True(Play.Shown(spark.gameObject));
        // The spark is placed exactly at the player's go_normalSpark point.
        Assert.Equal(Play.Find<Player>().go_normalSpark.transform.position, spark.transform.position);
    }
}
