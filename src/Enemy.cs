/*
 * Runs one enemy frame by frame. Update does nothing while the game is paused or the enemy is not
 * activated. Otherwise it sets which hit colliders are live for the current state, and unless the
 * enemy is dead it checks the off-screen death margin, reads grounding, scans the front trigger,
 * handles attack input and moves. It then asks the animator to show the state. Movement reads only
 * the held and pressed flags of the BaseInput, and JumpProcessor must run before CalcX and CalcY
 * because it sets the jump state, jump power and forced-jump flag they read. Collider events,
 * animation events and Reset also change the state from outside Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy : DynamicObject
{
    //##########################################################
    //##### ENUMS ##############################################
    //##########################################################

    public enum ENEMY_STATE
    {
        /// <summary>
        /// Set when an attack animation completes; AttackProcessor ignores it, and CalcX or
        /// JumpProcessor replace it with IDLE, RUN or JUMP on the next movement pass.
        /// </summary>
        NONE,
        IDLE,
        RUN,
        JUMP,
        ATTACK,
        HIT,
        DEATH
    }

    /// <summary>
    /// Chooses the animation prefix in EnemyAnimatorController and, together with
    /// GameController.IsPositive, whether EnemyCollider.CheckValidHit accepts hits.
    /// </summary>
    public enum ENEMY_TYPE
    {
        NEUTRAL,
        POSITIVE,
        NEGATIVE
    }


    //##########################################################
    //##### VARIABLES ##########################################
    //##########################################################

    [Header("Generic Setup")]
    public bool b_ignoreCharacterController;
    public CharacterController charController_controller;
    public BaseInput baseIn_input;
    public EnemyAnimatorController animController_animator;
    public ENEMY_TYPE enum_enemyType;
    /// <summary>
    /// When set, JumpProcessor keeps InAir true every frame and puts the state back to IDLE unless
    /// the enemy is attacking.
    /// </summary>
    public bool b_typeFly;
    /// <summary>
    /// When set, no slash sound plays at the start of an attack.
    /// </summary>
    public bool b_shootType;

    [Header("Speed")]
    public float f_runVelocity;
    /// <summary>
    /// Horizontal speed CalcX uses while airborne; f_runVelocity above is the grounded speed.
    /// </summary>
    public float f_jumpVelocity;

    [Header("Jump Setup")]
    public float f_airResistence;
    /// <summary>
    /// Starting upward speed of a jump. CalcY decays it linearly over f_jumpTime and subtracts
    /// f_airResistence each frame: with power 10 and time 0.5, after 0.1 s it is 0.4 * 10 / 0.5 =
    /// 8, minus the resistance.
    /// </summary>
    public float f_jumpPower;
    public float f_jumpTime;
    /// <summary>
    /// Lower bound on vertical velocity under gravity; CalcY clamps the falling speed so it never
    /// goes below this value.
    /// </summary>
    public float f_fallenVelocityLimit;    

    [Header("Damage")]
    public float f_outOfScreenDieMargin;
    /// <summary>
    /// Hidden by Die and shown again by Reset; may be left empty.
    /// </summary>
    public GameObject go_deathDisable;

    [Header("Colliders")]
    public EnemyCollider col_body;
    public EnemyCollider col_bodyHit;    
    public EnemyCollider col_hitAttack;
    /// <summary>
    /// Optional; Start and AdjustColliders both check it for null before use.
    /// </summary>
    public EnemyCollider col_other;

    [Header("Trigger Colliders")]
    public TriggerCollider tCol_frontHit;

    public GameObject go_bulletContent;
    /// <summary>
    /// Pool of bullets. GetValidBullet hands out the first entry that is not in flight, so a Shoot
    /// event fires nothing while every bullet is busy.
    /// </summary>
    [Header("Attack Shoot")]
    public List<Bullet> list_myBullets = new List<Bullet>();

    /// <summary>
    /// Starts at NONE until the movement code assigns a state.
    /// </summary>
    private ENEMY_STATE enum_state;
    /// <summary>
    /// Captured in Start and restored by Reset.
    /// </summary>
    private Vector3 v3_startPosition = Vector3.zero;
    private GameController gameCont_controller = null;
    /// <summary>
    /// Update returns at once while this is false; Reset clears it.
    /// </summary>
    private bool b_activated;
    /// <summary>
    /// Set by ForceJump. While it is set, CalcX keeps the current x velocity and JumpProcessor
    /// ignores jump input.
    /// </summary>
    private bool b_forcedJump;
    /// <summary>
    /// The current jump power and time decay each airborne frame; the max pair below keeps the
    /// starting values that the decay formula scales from.
    /// </summary>
    private float f_currentJumpPower;
    private float f_currentJumpTimeAction;
    private float f_jumpMaxPower;
    private float f_jumpMaxTime;
    /// <summary>
    /// Countdown after ForceJump; when it reaches zero, JumpProcessor clears b_forcedJump.
    /// </summary>
    private float f_currentTimeToEnableControlInJump;
    private bool b_frontHit;
    private Vector2 v2_frontHitContactPoint;
    private Vector2 v2_groundContactPoint;
    /// <summary>
    /// Opened by an "Attack" animation event and cleared whenever the state is not ATTACK;
    /// AdjustColliders enables col_hitAttack only while it is set.
    /// </summary>
    private bool b_enableAttack;



    //##########################################################
    //##### GETS AND SETS ######################################
    //##########################################################

    public ENEMY_STATE GetEnemyState()
    {
        return enum_state;
    }

    /// <summary>
    /// Plain assignment with no transition checks; the animator picks up the new state on its next
    /// UpdateAnimations.
    /// </summary>
    public void SetEnemyState(ENEMY_STATE state)
    {
        enum_state = state;
    }

    public CharacterController GetCharacterController()
    {
        return charController_controller;
    }

    public EnemyAnimatorController GetAnimatorController()
    {
        return animController_animator;
    }

    public BaseInput GetInput()
    {
        return baseIn_input;
    }

    public ENEMY_TYPE GetEnemyType()
    {
        return enum_enemyType;
    }

    /// <summary>
    /// Rewritten every live frame by ProcessFrontHit, which is why the setter is protected.
    /// </summary>
    public bool FrontHit
    {
        get
        {
            return b_frontHit;
        }
        protected set
        {
            b_frontHit = value;
        }
    }

    public Vector2 FrontHitContactPoint
    {
        get
        {
            return v2_frontHitContactPoint;
        }
        set
        {
            v2_frontHitContactPoint = value;
        }
    }

    public Vector2 GroundContactPoint
    {
        get
        {
            return v2_groundContactPoint;
        }
        set
        {
            v2_groundContactPoint = value;
        }
    }



    //##########################################################
    //##### CUSTOM METHODS #####################################
    //##########################################################
    
    public void DisableEnableAllCollision(bool disable, Collider collider)
    {
        if(collider == null)
        {
            return;
        }

        tCol_frontHit.DisableEnableCollision(disable, collider);
        Physics.IgnoreCollision(GetCharacterController(), collider, disable);
    }
    
    /// <summary>
    /// Sets the current and max values together so the decay in CalcY starts from full; (0, 0)
    /// cancels a jump.
    /// </summary>
    public void SetJumpPower(float power, float time)
    {
        f_currentJumpPower = power;
        f_jumpMaxPower = power;
        f_currentJumpTimeAction = time;
        f_jumpMaxTime = time;
    }

    public float GetJumpPower()
    {
        return f_currentJumpPower;
    }

    /// <summary>
    /// True only while moving downward and marked InAir.
    /// </summary>
    public bool Falling
    {
        get
        {
            if (GetCurrentVelocity().y < 0 && InAir)
            {
                return true;
            }

            return false;
        }
    }

    public void Activate(bool yes)
    {
        b_activated = yes;
    }

    public bool GetActivated()
    {
        return b_activated;
    }



    //##########################################################
    //##### UNITY METHODS ######################################
    //##########################################################

    private void Start()
    {
        // The animator events drive the end of attacks and the Shoot and Attack frame events.
        GetAnimatorController().ANIMATION_COMPLETED += AnimationCompleted;
        GetAnimatorController().ANIMATION_TRIGGER += AnimationEventTrigger;

        v3_startPosition = GetPosition();
        col_body.RECEIVE_HIT += ReceiveHit;
        col_bodyHit.CONFIRM_HIT += ConfirmHit;
        col_hitAttack.CONFIRM_HIT += ConfirmHit;
        if (col_other != null)
        {
            col_other.CONFIRM_HIT += ConfirmHit;
        }

        // Registration happens only if a GameController exists in the scene; without one, the
        // off-screen death check in Update is skipped.
        gameCont_controller = FindObjectOfType<GameController>();
        if (gameCont_controller != null)
        {
            gameCont_controller.AddEnemyInList(this);
        }

        ForceOrientation(false);

        // Shows a clip for the initial state before the first Update.
        GetAnimatorController().UpdateAnimations();
    }

    private void Update()
    {
        if(GameController.IsPaused())
        {
            return;
        }

        if(!GetActivated())
        {
            return;
        }

        // Runs even after death so the hit colliders stay switched off.
        AdjustColliders();

        if (GetEnemyState() != ENEMY_STATE.DEATH)
        {
            TouchedInGround = false;
            LeaveTheGround = false;

            // Die does not leave this block, so movement still runs this frame in DEATH state,
            // where CalcX sets the x velocity to zero.
            if(gameCont_controller != null && gameCont_controller.CheckPlayerDie(GetPosition(), f_outOfScreenDieMargin))
            {
                Die();
            }

            // With the flag set, IsGrounded keeps whatever value was last assigned to it, for
            // example by JumpProcessor or ForceJump.
            if (!b_ignoreCharacterController)
            {
                IsGrounded = GetCharacterController().isGrounded;
            }

            ProcessFrontHit();
            AttackProcessor();
            MovementProcessor();
        }

        // Runs in every activated frame, dead or not, so the death clip keeps playing.
        GetAnimatorController().UpdateAnimations();
    }

    /// <summary>
    /// Does nothing without a controller or input. The jump step comes first so the horizontal and
    /// vertical passes see this frame's jump state.
    /// </summary>
    protected override void MovementProcessor()
    {
        if (GetCharacterController() == null || GetInput() == null)
        {
            return;
        }

        JumpProcessor();

        CalcX();
        CalcY();

        if (!b_ignoreCharacterController)
        {
            // Velocity times frame time times world scale gives this frame's displacement.
            GetCharacterController().Move(GetCurrentVelocity() * GetFrameTime() * GlobalInfo.C_f_worldScale);
        }

        // Facing follows the sign of x velocity only in free states; zero velocity keeps the
        // current facing.
        if (GetEnemyState() != ENEMY_STATE.HIT && GetEnemyState() != ENEMY_STATE.DEATH && GetEnemyState() != ENEMY_STATE.ATTACK)
        {
            if (GetCurrentVelocity().x > 0)
            {
                OrientationIsRight = true;
            }
            else if (GetCurrentVelocity().x < 0)
            {
                OrientationIsRight = false;
            }
        }
    }

    /// <summary>
    /// Picks a direction from held input. A single held side wins; when both are held, the side
    /// matching the current facing wins; when none is held, the facing side is used. Example:
    /// facing left with both held gives -1. The first matching rule in the chain below then sets
    /// the speed.
    /// </summary>
    public void CalcX()
    {
        float xVelocity = 0;
        float moveSide = 1;
        GamePlayInputs playerInputs = GetInput().GenericInput;

        if (OrientationIsRight)
        {
            if (playerInputs.RightHolding)
            {
                moveSide = 1;
            }
            else if (playerInputs.LeftHolding)
            {
                moveSide = -1;
            }
            else
            {
                moveSide = (OrientationIsRight) ? 1 : -1;
            }
        }
        else
        {
            if (playerInputs.LeftHolding)
            {
                moveSide = -1;
            }
            else if (playerInputs.RightHolding)
            {
                moveSide = 1;
            }
            else
            {
                moveSide = (OrientationIsRight) ? 1 : -1;
            }
        }

        // Priority: death, forced jump, attack, grounded, airborne. A forced jump keeps the x
        // velocity ForceJump set.
        if (GetEnemyState() == ENEMY_STATE.DEATH)
        {
            xVelocity = 0;
        }
        else if (b_forcedJump)
        {
            xVelocity = GetCurrentVelocity().x;
        }
        else if (GetEnemyState() == ENEMY_STATE.ATTACK)
        {
            xVelocity = 0;
        }
        else if (IsGrounded)
        {
            xVelocity = f_runVelocity * moveSide;

            // With no side held the speed is zero, which also makes the state IDLE instead of RUN.
            if (!playerInputs.LeftHolding && !playerInputs.RightHolding)
            {
                xVelocity = 0;
            }

            if (xVelocity == 0)
            {
                SetEnemyState(ENEMY_STATE.IDLE);
            }
            else
            {
                SetEnemyState(ENEMY_STATE.RUN);
            }
        }
        else
        {
            xVelocity = f_jumpVelocity * moveSide;

            if (!playerInputs.LeftHolding && !playerInputs.RightHolding)
            {
                xVelocity = 0;
            }
        }

        // A blocked front stops motion toward the obstacle but still allows moving away from it.
        if(FrontHit)
        {
            if(((OrientationIsRight && xVelocity > 0) || (!OrientationIsRight && xVelocity < 0)))
            {
                xVelocity = 0;
            }
        }

        SetCurrentXVelocity(xVelocity);
    }

    /// <summary>
    /// Attacking freezes vertical motion and cancels any jump. Grounded gives a small downward push
    /// scaled by weight and frame time so the controller keeps touching the ground. Airborne uses
    /// either the decaying jump power or gravity.
    /// </summary>
    public void CalcY()
    {
        float yVelocity = 0;

        if (GetEnemyState() == ENEMY_STATE.ATTACK)
        {
            SetJumpPower(0, 0);
            yVelocity = 0;
        }
        else if (IsGrounded)
        {
            yVelocity = (-GlobalInfo.C_f_gravity * f_weight) * GetFrameTime();
            SetJumpPower(0, 0);
        }
        else
        {
            InAir = true;

            if(GetJumpPower() > 0)
            {
                f_currentJumpTimeAction -= GetFrameTime();
                f_currentJumpPower = (f_currentJumpTimeAction * f_jumpMaxPower) / f_jumpMaxTime;
                f_currentJumpPower -= f_airResistence;
                yVelocity = f_currentJumpPower;

                // Once decay plus resistance drives the power below zero, gravity takes over in
                // the same frame.
                if (GetJumpPower() < 0)
                {
                    SetJumpPower(0, 0);

                    // Gravity example: y velocity 2, gravity times weight 20, frame time 0.02
                    // gives 2 - 0.4 = 1.6, then the clamp.
                    float finalY = GetCurrentVelocity().y - (Mathf.Abs(GlobalInfo.C_f_gravity * f_weight) * GetFrameTime());
                    finalY = Mathf.Clamp(finalY, f_fallenVelocityLimit, Mathf.Infinity);
                    yVelocity = finalY;
                }
            }
            else
            {
                float finalY = GetCurrentVelocity().y - (Mathf.Abs(GlobalInfo.C_f_gravity * f_weight) * GetFrameTime());
                finalY = Mathf.Clamp(finalY, f_fallenVelocityLimit, Mathf.Infinity);
                yVelocity = finalY;
            }
        }

        SetCurrentYVelocity(yVelocity);
    }

    /// <summary>
    /// A jump starts only when the enemy is not InAir, is in a free state and is not force-jumping;
    /// y velocity resets to 0 so the jump power alone sets the rise.
    /// </summary>
    public void JumpProcessor()
    {
        if (GetInput().GenericInput.JumpPressed && GetEnemyState() != ENEMY_STATE.ATTACK && GetEnemyState() != ENEMY_STATE.HIT && GetEnemyState() != ENEMY_STATE.DEATH && !b_forcedJump)
        {
            if (!InAir)
            {
                InAir = true;
                IsGrounded = false;
                SetJumpPower(f_jumpPower, f_jumpTime);
                SetCurrentYVelocity(0);
                SetEnemyState(ENEMY_STATE.JUMP);
            }
        }

        if (b_typeFly)
        {
            InAir = true;
            if (GetEnemyState() != ENEMY_STATE.ATTACK)
            {
                SetEnemyState(ENEMY_STATE.IDLE);
            }
        }
        else
        {
            if (IsGrounded)
            {
                InAir = false;
            }
            else if (InAir && GetEnemyState() != ENEMY_STATE.HIT && GetEnemyState() != ENEMY_STATE.ATTACK)
            {
                SetEnemyState(ENEMY_STATE.JUMP);
            }
        }

        // When the timer is already zero, the flag is cleared here before CalcX reads it, so a
        // ForceJump with a zero timer does not hold its x velocity.
        if (f_currentTimeToEnableControlInJump > 0)
        {
            f_currentTimeToEnableControlInJump -= GetFrameTime();
            if (f_currentTimeToEnableControlInJump <= 0)
            {
                f_currentTimeToEnableControlInJump = 0;
                b_forcedJump = false;
            }
        }
        else
        {
            b_forcedJump = false;
        }
    }

    /// <summary>
    /// Closes the damage window outside attacks. A new attack starts only from IDLE or RUN; JUMP
    /// passes the guard but cannot start one.
    /// </summary>
    private void AttackProcessor()
    {
        if (GetInput() == null)
        {
            return;
        }

        if (GetEnemyState() != ENEMY_STATE.ATTACK)
        {
            b_enableAttack = false;
        }

        if (GetEnemyState() != ENEMY_STATE.JUMP && GetEnemyState() != ENEMY_STATE.IDLE && GetEnemyState() != ENEMY_STATE.RUN)
        {
            return;
        }

        if (GetInput().GenericInput.AttackPressed)
        {
            if (GetEnemyState() == ENEMY_STATE.IDLE || GetEnemyState() == ENEMY_STATE.RUN)
            {
                SetEnemyState(ENEMY_STATE.ATTACK);
                if (!b_shootType && SoundController.Instance != null)
                {
                    SoundController.Instance.PlaySFX(SoundController.SFX.ENEMY_SLASH);
                }
            }
        }
    }

    /// <summary>
    /// Launches the enemy with a set x velocity and jump, and blocks input-driven jumping and
    /// steering until the control timer runs out.
    /// </summary>
    private void ForceJump(float xForce, float yForce, float jumpTime, float forcedJumpTimeToEnableInput, bool disableInGroundTouch)
    {
        SetEnemyState(ENEMY_STATE.JUMP);
        InAir = true;
        IsGrounded = false;
        b_forcedJump = true;
        SetCurrentXVelocity(xForce);
        SetJumpPower(yForce, jumpTime);
        f_currentTimeToEnableControlInJump = forcedJumpTimeToEnableInput;        
    }

    /// <summary>
    /// Cleared every frame and then set from the front trigger's current contact.
    /// </summary>
    private void ProcessFrontHit()
    {
        FrontHitContactPoint = Vector2.zero;
        FrontHit = false;

        if (tCol_frontHit == null)
        {
            return;
        }

        FrontHit = tCol_frontHit.GetValidContact();

        if (FrontHit)
        {
            Bounds colliderBounds = tCol_frontHit.GetLastCollider().bounds;
            FrontHitContactPoint = GetContactPoint(GetPosition(), colliderBounds);
        }
    }

    /// <summary>
    /// Takes the nearest face of the bounds on each axis relative to the enemy. Example: enemy x 0,
    /// bounds centre 3, extent 1 gives x 2. An equal centre keeps the origin's coordinate.
    /// </summary>
    private Vector2 GetContactPoint(Vector2 origin, Bounds bounds)
    {
        Vector2 finalContactPoint = origin;

        if (bounds.center.x < GetPosition().x)
        {
            finalContactPoint.x = bounds.center.x + bounds.extents.x;
        }
        else if (bounds.center.x > GetPosition().x)
        {
            finalContactPoint.x = bounds.center.x - bounds.extents.x;
        }

        if (bounds.center.y < GetPosition().y)
        {
            finalContactPoint.y = bounds.center.y + bounds.extents.y;
        }
        else if (bounds.center.y > GetPosition().y)
        {
            finalContactPoint.y = bounds.center.y - bounds.extents.y;
        }

        return finalContactPoint;
    }
    
    /// <summary>
    /// Attack keeps the body colliders on and the attack collider on only inside the damage window.
    /// HIT and DEATH turn everything off. Other states keep the bodies on and the attack collider
    /// off.
    /// </summary>
    private void AdjustColliders()
    {
        if(col_body == null || col_hitAttack == null)
        {
            return;
        }

        switch(GetEnemyState())
        {
            case ENEMY_STATE.ATTACK:
            {
                col_body.gameObject.SetActive(true);
                col_bodyHit.gameObject.SetActive(true);

                if (b_enableAttack)
                {
                    col_hitAttack.gameObject.SetActive(true);
                }
                else
                {
                    col_hitAttack.gameObject.SetActive(false);
                }

                if (col_other != null)
                {
                    col_other.gameObject.SetActive(true);
                }

                break;
            }
            case ENEMY_STATE.HIT:
            case ENEMY_STATE.DEATH:
            {
                col_body.gameObject.SetActive(false);
                col_bodyHit.gameObject.SetActive(false);
                col_hitAttack.gameObject.SetActive(false);
                if (col_other != null)
                {
                    col_other.gameObject.SetActive(false);
                }
                break;
            }
            default:
            {
                col_body.gameObject.SetActive(true);
                col_bodyHit.gameObject.SetActive(true);
                col_hitAttack.gameObject.SetActive(false);
                if (col_other != null)
                {
                    col_other.gameObject.SetActive(true);
                }
                break;
            }
        }
    }

    private void ConfirmHit(GameObject other)
    {
    }

    /// <summary>
    /// Any confirmed hit on the body kills the enemy outright.
    /// </summary>
    private void ReceiveHit(GameObject other)
    {
        Die();
    }    

    /// <summary>
    /// Returns the enemy to its spawn position and clears the jump state. It leaves the enemy
    /// deactivated, so Update idles until Activate(true).
    /// </summary>
    public void Reset()
    {
        transform.position = v3_startPosition;
        
        b_forcedJump = false;
        f_currentJumpPower = 0;
        f_currentJumpTimeAction = 0;
        f_jumpMaxPower = 0;
        f_jumpMaxTime = 0;
        f_currentTimeToEnableControlInJump = 0;

        // Die turns detectCollisions off; Reset turns it back on.
        GetCharacterController().detectCollisions = true;
        SetEnemyState(ENEMY_STATE.IDLE);
        b_enableAttack = false;
        Activate(false);

        // Only EnemyIA inputs are re-enabled and have their start check reset.
        if(GetInput() is EnemyIA)
        {
            EnemyIA thisCast = (EnemyIA)GetInput();
            thisCast.EnableInput();
            thisCast.ResetCheck();
        }

        if(go_deathDisable != null)
        {
            go_deathDisable.SetActive(true);
        }

        GetAnimatorController().UpdateAnimations();
    }

    /// <summary>
    /// Does not deactivate the enemy, so Update keeps switching off colliders and playing the death
    /// clip. The input is disabled so the AI stops driving the enemy.
    /// </summary>
    public void Die()
    {
        SetEnemyState(ENEMY_STATE.DEATH);
        GetAnimatorController().PlayDeathParticles();
        GetCharacterController().detectCollisions = false;

        if (GetInput() is EnemyIA)
        {
            EnemyIA thisCast = (EnemyIA)GetInput();
            thisCast.DisableInput();
            thisCast.ResetCheck();
        }

        if (go_deathDisable != null)
        {
            go_deathDisable.SetActive(false);
        }
    }


    //##########################################################
    //##### EVENTS #############################################
    //##########################################################

    private void AnimationCompleted(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip)
    {
        // Only ends attacks; the NONE state is replaced on the next movement pass.
        if (GetEnemyState() == ENEMY_STATE.ATTACK)
        {
            SetEnemyState(ENEMY_STATE.NONE);
        }
    }

    /// <summary>
    /// Frame events are ignored when the enemy is outside the camera or the game is OUT_GAME.
    /// </summary>
    private void AnimationEventTrigger(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip, int frameid)
    {
        tk2dSpriteAnimationFrame frame = clip.GetFrame(frameid);

        if (gameCont_controller.GetCamera() != null && !gameCont_controller.GetCamera().CheckObjecInside(transform.position))
        {
            return;
        }

        if(GameController.Instance != null && GameController.Instance.GetGameState() == GameController.GAME_STATE.OUT_GAME)
        {
            return;
        }

        // Each custom sprite collider named Bullet fires one pooled bullet from its origin,
        // mirrored on x when facing left: position x 5 and origin x 1.5 give 6.5 facing right and
        // 3.5 facing left.
        if (frame.eventInfo == "Shoot")
        {
            foreach (tk2dSpriteColliderDefinition col in GetAnimatorController().GetSprite().CurrentSprite.customColliders)
            {
                switch (col.name)
                {
                    case "Bullet":
                    {
                        Bullet bullet = GetValidBullet();

                        if (bullet != null)
                        {
                            Vector3 bulletPosition = transform.position + col.origin;
                            if(!OrientationIsRight)
                            {
                                bulletPosition.x = transform.position.x - col.origin.x;
                            }

                            bullet.ActivateBullet(this, bulletPosition, OrientationIsRight);

                            if (SoundController.Instance != null)
                            {
                                SoundController.Instance.PlaySFX(SoundController.SFX.ENEMY_BAZUKA);
                            }
                        }

                        break;
                    }
                }
            }
        }
        else if (frame.eventInfo == "Attack")
        {
            // Opens the damage window; AdjustColliders enables col_hitAttack on the next Update.
            b_enableAttack = true;
        }
    }

    /// <summary>
    /// Returns null when the list is empty or every bullet is in action.
    /// </summary>
    private Bullet GetValidBullet()
    {
        Bullet bullet = null;

        for(int i=0; i<list_myBullets.Count; i++)
        {
            if(list_myBullets[i] == null)
            {
                continue;
            }

            if(!list_myBullets[i].GetInAction())
            {
                bullet = list_myBullets[i];
                break;
            }
        }

        return bullet;
    }    
}
