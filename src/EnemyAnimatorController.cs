/*
 * Chooses a tk2d clip from the owning enemy's state whenever UpdateAnimations is called. The clip
 * name is a prefix picked in Start from the enemy type followed by the per-state name set in the
 * inspector; death uses its name alone. Before choosing, it runs AnimationCompleted if the last
 * clip finished and turns the sprite to match the enemy's facing.
 */
using UnityEngine;

public class EnemyAnimatorController : GenericAnimatorController
{
    //##########################################################
    //##### VARAIABLES #########################################
    //##########################################################

    [Header("Setup")]
    public Enemy enemy_myEnemy;
    
    [Header("Animations")]
    public string str_idle;
    public string str_run;
    public string str_jump;
    public string str_attack;
    public string str_hit;
    public string str_death;

    private string str_pre;


    //##########################################################
    //##### UNITY METHODS ######################################
    //##########################################################

    public override void Start()
    {
        base.Start();
        // Prefix example: a POSITIVE enemy with str_run "Run" plays "R_Run"; NEUTRAL keeps "S_".
        str_pre = "S_";

        if(enemy_myEnemy.GetEnemyType() == Enemy.ENEMY_TYPE.POSITIVE)
        {
            str_pre = "R_";
        }

        if (enemy_myEnemy.GetEnemyType() == Enemy.ENEMY_TYPE.NEGATIVE)
        {
            str_pre = "B_";
        }
    }


    //##########################################################
    //##### CUSTOM METHODS #####################################
    //##########################################################

    public override void UpdateAnimations()
    {
        if (GetEnemyController() == null || anim_animator == null)
        {
            return;
        }

        // Lets a finished clip end an attack before the state is read below.
        if (anim_animator.DidLastAnimationCompleted)
        {
            AnimationCompleted(null, null);
        }

        ChangePlayerOrientation();

        switch (GetEnemyController().GetEnemyState())
        {
            case Enemy.ENEMY_STATE.IDLE:
            {
                PlayAnimation(str_pre + str_idle, false);
                break;
            }
            case Enemy.ENEMY_STATE.RUN:
            {
                PlayAnimation(str_pre + str_run, false);
                break;
            }
            case Enemy.ENEMY_STATE.JUMP:
            {
                PlayAnimation(str_pre + str_jump, false);
                break;
            }
            case Enemy.ENEMY_STATE.ATTACK:
            {
                PlayAnimation(str_pre + str_attack, true);
                break;
            }
            case Enemy.ENEMY_STATE.HIT:
            {
                PlayAnimation(str_pre + str_hit, false);
                break;
            }
            case Enemy.ENEMY_STATE.DEATH:
            {
                // Death has no type prefix, so all enemy types share one death clip.
                PlayAnimation(str_death, false);
                break;
            }
        }
    }

    protected override void ChangePlayerOrientation()
    {
        if (anim_animator == null || GetEnemyController() == null)
        {
            return;
        }

        // The sprite and any object set to flip with it take the stored left or right rotation.
        if (GetEnemyController().OrientationIsRight)
        {
            anim_animator.transform.localRotation = q_right;
        }
        else
        {
            anim_animator.transform.localRotation = q_left;
        }

        if (go_flipWithSprite != null)
        {
            go_flipWithSprite.transform.localRotation = anim_animator.transform.localRotation;
        }
    }
    
    public Enemy GetEnemyController()
    {
        return enemy_myEnemy;
    }
}
