/*
 * Drives the player's sprite from the Player it is wired to: each UpdateAnimations call reports a
 * finished animation, turns the sprite to face the player's orientation, plays the animation named
 * for the current player state, and blinks the sprite while the player is invulnerable. Animation
 * names are set in the inspector, one per state.
 */
using UnityEngine;

public class PlayerAnimatorController : GenericAnimatorController
{
    [Header("Setup")]
    public Player player_myPlayer;          // O Player para referência
    public float f_blinkTime;

    [Header("Animations")]
    public string str_idle;
    public string str_run;
    public string str_jump;
    public string str_dash;
    public string str_wall;
    public string str_wallIdle;
    public string str_attack;
    public string str_airAttack;
    public string str_stomp;
    public string str_dp;
    public string str_hit;
    public string str_death;

    /// <summary>
    /// Countdown to the next blink flip, and whether the sprite is currently visible in the blink
    /// cycle.
    /// </summary>
    private float f_currentBlinkTime;
    private bool b_show;

    public override void Start()
    {
        base.Start();        
    }

    public override void UpdateAnimations()
    {
        // With no player or animator nothing is updated, including the alpha.
        if (GetPlayerController() == null || anim_animator == null)
            return;

        // While the animator reports its last animation as completed, the completion handler runs
        // on every update, with null arguments.
        if (anim_animator.DidLastAnimationCompleted)
        {
            AnimationCompleted(null, null);
        }

        ChangePlayerOrientation();        

        switch (GetPlayerController().GetPlayerState())
        {
            case Player.PLAYER_STATE.IDLE:
                PlayAnimation(str_idle, false, false);
                break;
            case Player.PLAYER_STATE.RUN:
                PlayAnimation(str_run, false, false);
                break;            
            case Player.PLAYER_STATE.JUMP:
                PlayAnimation(str_jump, false, false);
                break;            
            // Exactly zero vertical velocity selects the still wall pose; any sliding up or down
            // uses the moving wall animation.
            case Player.PLAYER_STATE.WALL_GRAB:
                if (GetPlayerController().GetCurrentVelocity().y == 0)
                {
                    PlayAnimation(str_wallIdle, false, false);
                } else
                {
                    PlayAnimation(str_wall, false, false);
                }
                break;
            // The dash, slash, air slash and DP attacks pass true as the second argument to
            // PlayAnimation, unlike every other state.
            case Player.PLAYER_STATE.ATTACK_DASH:
                PlayAnimation(str_dash, true, false);
                break;
            case Player.PLAYER_STATE.ATTACK_SLASH:
                PlayAnimation(str_attack, true, false);
                break;
            case Player.PLAYER_STATE.ATTACK_AIR_SLASH:
                PlayAnimation(str_airAttack, true, false);
                break;
            case Player.PLAYER_STATE.ATTACK_STOMP:
                PlayAnimation(str_stomp, false, false);
                break;
            case Player.PLAYER_STATE.ATTACK_DP:
                PlayAnimation(str_dp, true, false);
                break;
            case Player.PLAYER_STATE.HIT:
                PlayAnimation(str_hit, false, false);
                break;
            case Player.PLAYER_STATE.DEATH:
                PlayAnimation(str_death, false, false);
                break;
        }

        // Counts down by the player's frame time and flips alpha between 1 and 0 each time it
        // reaches zero; with f_blinkTime 0.1 the sprite is hidden for 0.1 s, then shown for 0.1 s.
        // The countdown is not reset when invulnerability ends, so a new period's first flip can
        // come sooner.
        if (GetPlayerController().GetInInvulnerabilityTime())
        {
            f_currentBlinkTime -= GetPlayerController().GetFrameTime();
            if (f_currentBlinkTime <= 0)
            {
                f_currentBlinkTime = f_blinkTime;
                Color c = anim_animator.Sprite.color;
                b_show = !b_show;
                if (b_show)
                {
                    c.a = 1f;
                    anim_animator.Sprite.color = c;
                } else
                {
                    c.a = 0f;
                    anim_animator.Sprite.color = c;
                }
            }
        } else
        {
            // Outside invulnerability the sprite is forced opaque and b_show set true, so the
            // first flip of the next period hides it.
            b_show = true;
            Color c = anim_animator.Sprite.color;
            c.a = 1f;
            anim_animator.Sprite.color = c;
        }
    }    

    protected override void ChangePlayerOrientation()
    {
        if (anim_animator == null || GetPlayerController() == null)
            return;

        if (GetPlayerController().OrientationIsRight)
        {
            anim_animator.transform.localRotation = q_right;
        } else
        {
            anim_animator.transform.localRotation = q_left;
        }
        // An optional object copies the sprite's rotation so it turns with it.
        if (go_flipWithSprite != null)
        {
            go_flipWithSprite.transform.localRotation = anim_animator.transform.localRotation;
        }
    }

    public Player GetPlayerController()
    {
        return player_myPlayer;
    }
}
