/*
 * Controls an enemy by writing virtual button presses into GenericInput each CustomUpdate instead
 * of moving it directly. Each update first clears all flags. It then waits until TestStartIA
 * succeeds before calling StartIA, and stops while the player or the enemy is dead. Next, the
 * movement mode sets left or right: chase the player, run in a fixed direction, stay and face the
 * player, or walk until hitting a wall and turn. After movement, the attack timer and trigger, the
 * jump triggers and finally the X and Y axes derived from the flags are set. Trigger colliders
 * report walls, ground ahead and targets in reach.
 */
using UnityEngine;


public class SamuraiIA : EnemyIA
{
    // -----------------------

    public enum SOLDIER_MOVEMENT_TYPE
    {
        STAY                      = 0,
        SEARCH_PLAYER             = 1,
        FIXED_PLAYER_RUN          = 2,
        WALL_FLIP                 = 3

    }

    // -----------------------

    [Header ("Attack")]

    public bool b_checkAttack;

    /// <summary>
    /// When true, attacks are spaced by f_attackInterval; when false, an attack is pressed on every
    /// update with attack contact, if b_checkAttack is set.
    /// </summary>
    public bool b_attackTimeEnabled;

    public float f_attackInterval;

    private float f_currentAttackInterval;

    // -----------------------

    [Header ("Walk")]

    public float f_minSearchDistance = 0.5f;

    /// <summary>
    /// This chooses which branch of the CustomUpdate switch drives movement.
    /// </summary>
    public SamuraiIA.SOLDIER_MOVEMENT_TYPE enum_iaMoveType;

    public bool b_checkJump;

    public bool b_checkVoidGround;

    public bool b_flipOnVoidGround;

    public bool b_wallFlipStartOrientation;

    // -----------------------

    [Header ("Colliders")]

    public TriggerCollider tCol_checkFront;

    public TriggerCollider tCol_checkGround;

    public TriggerCollider tCol_jumpCheckFront;

    public TriggerCollider tCol_jumpCheckGround;

    public TriggerCollider tCol_attackCheck;

    // -----------------------

    private bool b_fixedOrientation;

    private bool b_authorizeUpdate;

    private bool b_goToRightPoint;

    /// <summary>
    /// Updates left before the front trigger is read in WALL_FLIP; it starts at 5 and is set to 10
    /// after each turn.
    /// </summary>
    private int i_authorizeNextWallCheck = 5;

    // -----------------------

    // -----------------------------------------------------

    public override void StartIA ()
    {
        // not start on dialog or out game

        if (GameController.Instance != null)
        {
            // Outside play the AI does not start and the enemy stays inactive.
            if (GameController.Instance.GetGameState() == GameController.GAME_STATE.OUT_GAME)
            {
                return;
            }
        }

        // without master return

        if (this.enemy_myMaster == null)
        {
            return;
        }

        // The enemy is activated before its orientation and timers are set up.
        this.enemy_myMaster.Activate(true);

        // start orientation always right

        if (Mathf.Abs(player_target.GetPosition().x - enemy_myMaster.GetPosition().x)>f_minSearchDistance)
        {
            // The facing is only chosen when the player is more than f_minSearchDistance away on
            // x; closer than that, the previous b_fixedOrientation is kept.
            if (player_target.GetPosition().x>enemy_myMaster.GetPosition().x)
            {
                b_fixedOrientation = true;
            }
            else if (player_target.GetPosition().x<enemy_myMaster.GetPosition().x)
            {
                b_fixedOrientation = false;
            }
        }

        // keep start orientation on specific ia

        if (enum_iaMoveType==SOLDIER_MOVEMENT_TYPE.WALL_FLIP)
        {
            // WALL_FLIP ignores the player and always starts in the facing set in the inspector.
            b_fixedOrientation = b_wallFlipStartOrientation;
        }

        // 

        f_currentAttackInterval = f_attackInterval;

        // A full interval passes before the first timed attack.
        b_authorizeUpdate = true;

        // reset force sequence

        b_forceStart = false;
    }
    
    public override void ResetCheck ()
    {
        // The next CustomUpdate runs TestStartIA again before the AI resumes.
        b_authorizeUpdate = false;
    }

    public override void CustomUpdate ()
    {
        // disabled chances

        if (GetDisabledInput() || GameController.IsPaused())
        {
            // These returns come before the flags are cleared, so GenericInput keeps the values
            // from the last processed update.
            return;
        }

        // not start on dialog or out game

        if (GameController.Instance != null)
        {
            if (GameController.Instance.GetGameState() == GameController.GAME_STATE.OUT_GAME)
            {
                return;
            }
        }

        // initial general proteciton

        if (GenericInput == null || player_target == null || enemy_myMaster == null)
        {
            return;
        }

        // reset generic inputs

        GenericInput.LeftHolding = false;
        // Flags are rebuilt from scratch every update, so a press only lasts while the code below
        // keeps setting it.
        GenericInput.RightHolding = false;
        GenericInput.UpHolding = false;
        GenericInput.DownHolding = false;
        GenericInput.JumpHolding = false;
        GenericInput.AttackHolding = false;
        GenericInput.DragonPunchHolding = false;
        GenericInput.StompHolding = false;
        GenericInput.DashHolding = false;

        // test entering chances to start

        if (b_authorizeUpdate == false)
        {
            // The AI starts lazily on the first update where TestStartIA succeeds.
            if (TestStartIA())
            {
                b_authorizeUpdate = true;

                StartIA ();
            }
        }

        // update only on authorized chances

        if (b_authorizeUpdate == false || player_target.GetPlayerState() == Player.PLAYER_STATE.DEATH || enemy_myMaster.GetEnemyState() == Enemy.ENEMY_STATE.DEATH)
        {
            return;
        }

        // based on ia move

        switch (enum_iaMoveType)
        {
            case SOLDIER_MOVEMENT_TYPE.SEARCH_PLAYER:

                // This holds the direction the enemy wants to go this update, starting from its
                // current facing.
                bool b_currentOrientationIsRight = enemy_myMaster.OrientationIsRight;

                if (Mathf.Abs(player_target.GetPosition().x - enemy_myMaster.GetPosition().x)>f_minSearchDistance)
                {
                    if (player_target.GetPosition().x>enemy_myMaster.GetPosition().x)
                    {
                        GenericInput.RightHolding = true;
                        b_currentOrientationIsRight = true;
                    }
                    else if (player_target.GetPosition().x<enemy_myMaster.GetPosition().x)
                    {
                        GenericInput.LeftHolding = true;
                        b_currentOrientationIsRight = false;
                    }
                }

                if (b_checkVoidGround)
                {

                    if (tCol_checkGround!=null)
                    {
                        if (tCol_checkGround.GetValidContact() == false)
                        {
                            // When there is no ground ahead and the enemy already faces the chosen
                            // direction, movement is cancelled so it stops at the ledge; if it is
                            // still facing the other way, the press is kept so it can turn around.
                            if (enemy_myMaster.OrientationIsRight == b_currentOrientationIsRight || enemy_myMaster.OrientationIsRight == false && b_currentOrientationIsRight == false)
                            {
                                GenericInput.RightHolding = false;
                                GenericInput.LeftHolding = false;
                            }
                        }
                    }
                }
                
            break;

            case SOLDIER_MOVEMENT_TYPE.FIXED_PLAYER_RUN:

                // Exactly one of right or left is held, so this mode never stands still unless a
                // ledge stops it.
                GenericInput.RightHolding = b_fixedOrientation;

                GenericInput.LeftHolding = !b_fixedOrientation;

                if (b_checkVoidGround)
                {
                    if (tCol_checkGround!=null)
                    {
                        if (tCol_checkGround.GetValidContact() == false)
                        {
                            if (b_flipOnVoidGround)
                            {
                                // Turns round, so the enemy walks back from the ledge.
                                b_fixedOrientation = !b_fixedOrientation;

                                GenericInput.RightHolding = b_fixedOrientation;

                                GenericInput.LeftHolding = !b_fixedOrientation;
                            }
                            else
                            {
                                // Without flipping, the enemy halts at the ledge but keeps its
                                // direction.
                                GenericInput.RightHolding = false;

                                GenericInput.LeftHolding = false;
                            } 
                        }
                    }
                }

            break;

            case SOLDIER_MOVEMENT_TYPE.STAY:
                // This mode never presses a move; it only turns the enemy to face the player when
                // the player is beyond f_minSearchDistance.
                if (Mathf.Abs(player_target.GetPosition().x - enemy_myMaster.GetPosition().x)>f_minSearchDistance)
                {
                    if (player_target.GetPosition().x>enemy_myMaster.GetPosition().x)
                    {
                        enemy_myMaster.ForceOrientation(true);
                    }
                    else if (player_target.GetPosition().x<enemy_myMaster.GetPosition().x)
                    {
                        enemy_myMaster.ForceOrientation(false);
                    }
                }
            break;

            case SOLDIER_MOVEMENT_TYPE.WALL_FLIP:

                // control orientation

                if (tCol_checkFront!=null)
                {
                    // The countdown runs every update. After a turn, the trigger is reset and
                    // front contacts are ignored for 10 updates, so a wall still overlapping the
                    // trigger does not flip the enemy straight back.
                    i_authorizeNextWallCheck --;
                    if (i_authorizeNextWallCheck <= 0)
                    {
                        if (tCol_checkFront.GetValidContact())
                        {
                            i_authorizeNextWallCheck = 10;

                            tCol_checkFront.Reset ();

                            b_fixedOrientation = !b_fixedOrientation;
                        }
                    }
                }

                // make movement based na orientation chance

                GenericInput.RightHolding = b_fixedOrientation;

                GenericInput.LeftHolding = !b_fixedOrientation;

                // on void, check flip or not chances

                if (b_checkVoidGround)
                {
                    if (tCol_checkGround!=null)
                    {
                        if (tCol_checkGround.GetValidContact() == false)
                        {
                            if (b_flipOnVoidGround)
                            {
                                // As in FIXED_PLAYER_RUN, it turns round.
                                b_fixedOrientation = !b_fixedOrientation;

                                GenericInput.RightHolding = b_fixedOrientation;

                                GenericInput.LeftHolding = !b_fixedOrientation;
                            }
                            else
                            {
                                GenericInput.RightHolding = false;

                                GenericInput.LeftHolding = false;
                            } 
                        }
                    }
                }
                
            break;
        }

        // attack chances

        bool b_attackContact = false;

        if (tCol_attackCheck!=null)
        {
            b_attackContact = tCol_attackCheck.GetValidContact();
        }

        if (b_attackTimeEnabled)
        {
            f_currentAttackInterval -= Time.deltaTime;

            // Once the interval has run out and b_checkAttack is set, the timer stays below zero
            // until contact occurs. The attack then fires on the first contact and the full
            // interval restarts. With an interval of 1.5, attacks are at least 1.5 seconds apart.
            if (f_currentAttackInterval<0)
            {
                if (b_checkAttack)
                {
                    if (b_attackContact)
                    {
                        f_currentAttackInterval = f_attackInterval;

                        GenericInput.AttackHolding = true;
                    }
                }
                else
                {
                    // Without b_checkAttack, the enemy attacks blindly each time the interval runs
                    // out.
                    f_currentAttackInterval = f_attackInterval;

                    GenericInput.AttackHolding = true;
                }
            }
        }
        else 
        {
            // Without the timer, an attack is pressed on every update with contact, and never when
            // b_checkAttack is off.
            if (b_checkAttack)
            {
                if (b_attackContact)
                {
                    GenericInput.AttackHolding = true;
                }
            }
        }

        // jumping check

        if (b_checkJump)
        {
            if (tCol_jumpCheckFront!=null && tCol_jumpCheckGround!=null)
            {
                // The enemy jumps when something blocks the front probe or the ground probe finds
                // nothing, provided both jump triggers are assigned.
                if (tCol_jumpCheckFront.GetValidContact() || tCol_jumpCheckGround.GetValidContact() == false)
                {
                    GenericInput.JumpHolding = true;
                }
            }
        }

        // save x axis direction

        if (GenericInput.RightHolding)
        {
           // Right takes priority if both right and left were set; with neither set, XAxis is 0.
           GenericInput.XAxis = 1.0f;
        }
        else if (GenericInput.LeftHolding)
        {
           GenericInput.XAxis = -1.0f; 
        }
        else
        {
            GenericInput.XAxis = 0.0f;
        }

        // save y axis direction

        if (GenericInput.UpHolding)
        {
            GenericInput.YAxis = 1.0f;
        }
        else if (GenericInput.DownHolding)
        {
            GenericInput.YAxis = -1.0f;
        }
        else 
        {
            GenericInput.YAxis = 0.0f;
        }
    }
}
