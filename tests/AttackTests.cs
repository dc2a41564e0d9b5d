/*
 * xUnit tests that load LEVEL_01 through the Play harness, drive it with scripted commands such as
 * "hold attack" and "wait 0.12", and then check the state of the player and the enemies, where
 * bullets appear and how many lives are left. Each test builds a fresh level with button controls
 * through Level. Near places a named enemy beside the player at the start. NextShot advances the
 * game one frame at a time until one of the two bullets comes into view.
 */
using UnityEngine;
using Xunit;

public class AttackTests
{
    private static Play Level()
    {
        return new Play().Level("LEVEL_01", GameController.CONTROL_TYPE.BUTTONS);
    }

    // Just out of the reach of an enemy facing the player at x 0, inside the reach of the player's slash.
    private static Enemy Near(string name)
    {
        Enemy enemy = Play.Find<Enemy>(name);
        enemy.transform.position = new Vector3(2.05f, 1f, 0f);
        return enemy;
    }

    /// <summary>
    /// Frame by frame until a bullet that was not flying is sent; one that flew before has made its first step.
    /// </summary>
    private static Bullet NextShot(Play play, float seconds)
    {
        // The shown flags are updated only after each check. A bullet that is already visible when
        // the call starts must disappear and then appear again before it is returned.
        Bullet[] bullets = { Play.Find<Bullet>("Bullet1"), Play.Find<Bullet>("Bullet2") };
        bool[] shown = { Play.Shown(bullets[0].gameObject), Play.Shown(bullets[1].gameObject) };
        // The loop waits about seconds / Session.C_f_frameTime frames and returns null if neither
        // bullet appears in that time.
        for (float t = 0f; t < seconds; t += Session.C_f_frameTime)
        {
            play.Wait(Session.C_f_frameTime);
            for (int i = 0; i < 2; i++)
            {
                if (Play.Shown(bullets[i].gameObject) && !shown[i])
                    return bullets[i];
                shown[i] = Play.Shown(bullets[i].gameObject);
            }
        }
        return null;
    }

    [Fact]
    public void ASlashHitsFromItsAttackFrameAndEndsWithItsClip()
    {
        Play play = Level();
        Player player = Play.Find<Player>("Player");
        Enemy samurai = Near("Samurai");

        // At 0.12 s the slash has started but its hitting frame has not yet come, so the samurai
        // is still alive. By 0.27 s the hit has landed, and the state stays ATTACK_SLASH while the
        // button is held.
        play.Run("hold attack", "wait 0.12");
        Assert.Equal(Player.PLAYER_STATE.ATTACK_SLASH, player.GetPlayerState());
        Assert.NotEqual(Enemy.ENEMY_STATE.DEATH, samurai.GetEnemyState());

        play.Run("wait 0.15");
        Assert.Equal(Enemy.ENEMY_STATE.DEATH, samurai.GetEnemyState());
        Assert.Equal(Player.PLAYER_STATE.ATTACK_SLASH, player.GetPlayerState());

        // Only after the attack is released does the player return to IDLE within 0.2 s.
        play.Run("release attack", "wait 0.2");
        Assert.Equal(Player.PLAYER_STATE.IDLE, player.GetPlayerState());

        // The dead samurai's body no longer holds the ninja up.
        player.transform.position = new Vector3(2.05f, 4f, 0f);
        play.Wait(1f);
        Assert.Equal(1f, player.transform.position.y, 2);
    }

    [Fact]
    public void AShooterSendsItsBulletFromTheSpritesBulletPointMirroredWhenFacingLeft()
    {
        Play play = Level();
        Player player = Play.Find<Player>("Player");
        Enemy shooter = Play.Find<Enemy>("Shooter");

        // A shooter at x 6 faces the player at x 0, so it faces left. Its bullet starts about 1
        // unit to its left (near x 5) and 0.3 above its y of 1. The 0.13 range leaves room for one
        // frame of travel.
        shooter.transform.position = new Vector3(6f, 1f, 0f);
        Bullet left = NextShot(play, 3f);
        Assert.NotNull(left);
        Assert.InRange(left.transform.position.x, 4.87f, 5f);
        Assert.Equal(1.3f, left.transform.position.y, 3);

        // At x -5 the shooter faces right, so the same offset is mirrored: x is about -4 and y is
        // still 1.3.
        shooter.transform.position = new Vector3(-5f, 1f, 0f);
        Bullet right = NextShot(play, 3f);
        Assert.NotNull(right);
        Assert.InRange(right.transform.position.x, -4f, -3.87f);
        Assert.Equal(1.3f, right.transform.position.y, 3);

        play.Wait(0.5f);
        // Both shots were aimed at the player standing at x 0, so lives drop from 3 to 1.
        Assert.Equal(1, player.GetLives());
    }

    [Fact]
    public void AShooterOffCameraSendsNoBullet()
    {
        Play play = Level();
        Enemy shooter = Play.Find<Enemy>("Shooter");
        // The 0.1 s at x 6, on camera, wakes the shooter. It is then moved to x 20, where it still
        // enters ATTACK within 240 frames but Bullet1 never appears.
        shooter.transform.position = new Vector3(6f, 1f, 0f);
        play.Wait(0.1f);
        shooter.transform.position = new Vector3(20f, 1f, 0f);

        bool attacked = false;
        for (int i = 0; i < 4 * 60; i++)
        {
            play.Wait(Session.C_f_frameTime);
            attacked |= shooter.GetEnemyState() == Enemy.ENEMY_STATE.ATTACK;
            Assert.False(Play.Shown(Play.Find<Bullet>("Bullet1").gameObject));
        }
        Assert.True(attacked);
    }

    [Fact]
    public void AColouredEnemyIsHurtOnlyInItsPolarity()
    {
        Play play = Level();
        Enemy blue = Near("BlueSamurai");

        // In the starting polarity the slash leaves the blue samurai alive. After "shake" flips
        // the polarity (IsPositive becomes false), the same slash kills it.
        play.Run("hold attack", "wait 0.1", "release attack", "wait 0.3");
        Assert.NotEqual(Enemy.ENEMY_STATE.DEATH, blue.GetEnemyState());

        play.Run("shake", "hold attack", "wait 0.1", "release attack", "wait 0.3");
        Assert.False(GameController.IsPositive());
        Assert.Equal(Enemy.ENEMY_STATE.DEATH, blue.GetEnemyState());
    }
}
