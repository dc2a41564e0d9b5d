/*
 * Runs a 2D platformer character each frame as a state machine over PLAYER_STATE. Update refreshes
 * grounding and the wall and front contacts, then AttackProcessor picks attacks. MovementProcessor
 * then runs the wall grab, jump and dash logic before CalcX and CalcY turn the state into a
 * velocity that moves the CharacterController. AdjustColliders switches attack hitboxes from the
 * state, but only while b_enableAttack is set: an animation event sets it and AttackProcessor
 * clears it outside attacks. Hit, damage and animation-completion callbacks change state between
 * frames, and the next Update acts on them. Lives, invulnerability, combos and sounds are tracked
 * alongside, and GameController is told of hits, death and winning.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : DynamicObject
{
	public enum PLAYER_STATE
	{
		NONE,
		IDLE,
		RUN,
		JUMP,
		ATTACK_DASH,
		WALL_GRAB,
		ATTACK_SLASH,
		ATTACK_AIR_SLASH,
		ATTACK_STOMP,
		ATTACK_DP,
		HIT,
		DEATH,
		WIN
	}

	/// <summary>
	/// Raised from ConfirmHit for every confirmed hit, after the combo count has been incremented.
	/// </summary>
	public System.Action KILL_ENEMY;
	/// <summary>
	/// Raised from GetItem after the coin sound.
	/// </summary>
	public System.Action GET_ITEM;

	/// <summary>
	/// Current state; it decides movement rules, which hitbox is active and which inputs are
	/// accepted.
	/// </summary>
	private PLAYER_STATE enum_state;

	/// <summary>
	/// Starting lives, copied into i_currentLives by Start and ResetPlayer.
	/// </summary>
	private int i_lives = 3;
	[Header("References")]
	public CharacterController charController_myController;
	public PlayerAnimatorController animController_animator;
	public ShadowTrail shadowTrail_myTrail;
	public BaseInput baseIn_input;

	[Header("Speed")]
	public float f_runXSpeed;
	public float f_jumpXSpeed;
	public float f_stompXSpeed;
	public float f_airSlashXSpeed;
	public float f_dashXSpeed;
	/// <summary>
	/// x is mirrored by facing in CalcX; y is the starting jump power of the dragon punch, which
	/// decays over f_dpTime.
	/// </summary>
	public Vector2 v2_dpVelocity;

	[Header("Jump Setup")]
	public float f_airResistence;
	public float f_jumpPower;
	public float f_jumpTime;
	/// <summary>
	/// Lower clamp bound on vertical velocity in air, so a fall never gets faster (more negative)
	/// than this value.
	/// </summary>
	public float f_fallenSpeedLimit;
	/// <summary>
	/// A jump released while rising faster than this has its vertical velocity capped to it before
	/// gravity takes over.
	/// </summary>
	public float f_cancelSpeed;

	[Header("Multi Jump Setup")]
	public int i_multJumpCount;
	public float f_multJumpPower;
	public float f_multJumpTime;

	[Header("Wall Jump Setup")]
	public float f_wallJumpPower;
	public float f_wallJumpTime;
	/// <summary>
	/// Lockout after a wall jump or wall release, during which WallGrabProcessor neither grabs nor
	/// releases.
	/// </summary>
	public float f_timeToAuthorizeWallGrabAfterJump;

	[Header("Wall Setup")]
	public GameObject go_wallRef;
	public float f_wallGrabYSpeed;
	public float f_wallGrabFinishJumpTime;
	public Vector2 v2_wallGrabFinishJumpPower;

	[Header("Dash Setup")]
	public float f_dashTime;

	[Header("Stomp Setup")]
	public float f_stompStartSmothMargin;
	public float f_stompStartSmoth;
	/// <summary>
	/// Lower clamp on vertical velocity during a stomp.
	/// </summary>
	public float f_stompMaxFallingVelocity;
	public float f_stompJumpPowerOnGround;
	public float f_stompJumpPowerOnHit;
	public float f_stompJumpTimeOnHit;

	[Header("DP Setup")]
	public float f_dpDrag;
	public float f_dpTime;
	public float f_dpEndJumpPower;

	[Header("Damage")]
	public float f_damageJumpPower;
	public float f_damageXSpeed;
	public float f_damageTime;
	public float f_invulnerabilityTime;
	public float f_outOfScreenDieMargin;

	[Header("Colliders")]
	public PlayerCollider col_body;
	public PlayerCollider col_hitSlash;
	public PlayerCollider col_hitDash;
	public PlayerCollider col_hitDP;
	public PlayerCollider col_hitStomp;

	[Header("Hit Sparks")]
	public List<tk2dSpriteAnimator> list_sparks = new List<tk2dSpriteAnimator>();

	[Header("Trigger Colliders")]
	public TriggerCollider tCol_frontHit;
	public TriggerCollider tCol_wallGrab;

	public GameObject go_normalSpark;
	public GameObject go_jumpSpark;
	public GameObject go_dashSpark;
	public GameObject go_upperSpark;
	public GameObject go_stompSpark;

	/// <summary>
	/// When false, releasing jump no longer cuts a rise short; the rise then runs until its power
	/// decays below zero.
	/// </summary>
	public bool b_authorizeJumpCancel = true;

	// Privates
	private int i_currentLives;

	private int i_comboCount;
	private int i_maxComboCount;

	private float f_currentInvulnerabilityTime;

	private Vector3 v3_startPosition;

	/// <summary>
	/// Found in Start with FindObjectOfType; it is null when no GameController exists in the scene.
	/// </summary>
	private GameController gameCont_controller;

	/// <summary>
	/// While set, CalcX keeps the current x velocity instead of reading input, and no new jump can
	/// start. It is cleared by JumpProcessor, by a ground touch in MovementProcessor, or by
	/// DropJump and ResetPlayer.
	/// </summary>
	private bool b_forcedJump;

	/// <summary>
	/// f_currentJumpPower and f_currentJumpTimeAction count down from f_jumpMaxPower and
	/// f_jumpMaxTime, which SetJumpPower sets together; CalcY derives the rising speed from their
	/// ratio.
	/// </summary>
	private float f_currentJumpPower;
	private float f_currentJumpTimeAction;
	private float f_jumpMaxPower;
	private float f_jumpMaxTime;
	/// <summary>
	/// Time left before a forced jump gives control back; it counts down only while
	/// b_disableForcedJumpInGroundTouch is false.
	/// </summary>
	private float f_currentTimeToEnableControlInJump;
	/// <summary>
	/// Jumps used since the last ground or wall contact; walking off a ledge counts as the first.
	/// </summary>
	private int i_currentJumpCount;
	/// <summary>
	/// When true, the forced jump ends on landing instead of by timer, and that ground touch skips
	/// the stomp-landing bounce.
	/// </summary>
	private bool b_disableForcedJumpInGroundTouch;

	/// <summary>
	/// Wall grab lockout timer, loaded from f_timeToAuthorizeWallGrabAfterJump.
	/// </summary>
	private float f_currentTimeToAuthorizeNextWallGrab;

	/// <summary>
	/// True when the wall's center lies right of the player; it becomes the facing on grab, so the
	/// player faces the wall.
	/// </summary>
	private bool b_wallSide;

	/// <summary>
	/// Set by the Attack animation event and cleared whenever the state isn't an attack;
	/// AdjustColliders keeps every hitbox off while it is false.
	/// </summary>
	private bool b_enableAttack;

	private bool b_authorizeDP;

	private float f_currentDashTime;
	private bool b_authorizeDash;

	private bool b_frontHit;
	private Vector2 v2_frontHitContactPoint;
	private bool b_wallGrabHit;
	private Vector2 v2_wallGrabHitContactPoint;
	private Vector2 v2_groundContactPoint;
	/// <summary>
	/// Set by ForceJump and DropJump. The next Update then skips one read of
	/// CharacterController.isGrounded, so the IsGrounded = false they set lasts one more frame.
	/// </summary>
	private bool b_ignoreNextGroundTouch;

	public PLAYER_STATE GetPlayerState()
	{
		return enum_state;
	}

	public void SetPlayerState( PLAYER_STATE state )
	{
		enum_state = state;
	}

	public PlayerAnimatorController GetAnimatorController()
	{
		return animController_animator;
	}

	public BaseInput GetInput()
	{
		return baseIn_input;
	}

	public CharacterController GetCharacterController()
	{
		return charController_myController;
	}

	/// <summary>
	/// Refreshed every frame by ProcessFrontHit; the contact point properties hold Vector2.zero
	/// when there is no contact.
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

	public bool WallGrabHit
	{
		get
		{
			return b_wallGrabHit;
		}
		protected set
		{
			b_wallGrabHit = value;
		}
	}

	public Vector2 WallGrabHitContactPoint
	{
		get
		{
			return v2_wallGrabHitContactPoint;
		}
		set
		{
			v2_wallGrabHitContactPoint = value;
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

	/// <summary>
	/// Makes the player ignore (disable true) or collide again with one collider, across both
	/// trigger sensors and the CharacterController; a null collider does nothing.
	/// </summary>
	public void DisableEnableAllCollision( bool disable, Collider collider )
	{
		if(collider == null)
		{
			return;
		}

		tCol_frontHit.DisableEnableCollision( disable, collider );
		tCol_wallGrab.DisableEnableCollision( disable, collider );
		Physics.IgnoreCollision( GetCharacterController(), collider, disable );
	}

	/// <summary>
	/// Sets current and maximum together, so CalcY's linear decay restarts from full power;
	/// SetJumpPower(0, 0) ends any rise.
	/// </summary>
	public void SetJumpPower( float power, float time )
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
	/// True only while moving down and flagged InAir; the downward push applied on the ground
	/// doesn't count, because JumpProcessor clears InAir there.
	/// </summary>
	public bool Falling
	{
		get
		{
			if(GetCurrentVelocity().y < 0 && InAir)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Reports 0 in DEATH even if lives remain, as after falling off screen.
	/// </summary>
	public int GetLives()
	{
		if( GetPlayerState() == PLAYER_STATE.DEATH )
		{
			return 0;
		}
		return i_currentLives;
	}

	public bool GetInInvulnerabilityTime()
	{
		return f_currentInvulnerabilityTime > 0;
	}

	public bool InAttack()
	{
		return ( GetPlayerState() == PLAYER_STATE.ATTACK_SLASH ||
			GetPlayerState() == PLAYER_STATE.ATTACK_AIR_SLASH ||
			GetPlayerState() == PLAYER_STATE.ATTACK_STOMP ||
			GetPlayerState() == PLAYER_STATE.ATTACK_DP ||
			GetPlayerState() == PLAYER_STATE.ATTACK_DASH );
	}

	public int GetComboCount()
	{
		return i_comboCount;
	}

	public int GetMaxComboCount()
	{
		return i_maxComboCount;
	}

	void Awake()
	{
		// Captured in Awake, before any Update moves the player, as the point ResetPlayer returns
		// to.
		v3_startPosition = GetPosition();
	}

	void Start()
	{
		// Callbacks are wired once; they fire outside Update and change state that the next frame
		// acts on.
		GetAnimatorController().ANIMATION_COMPLETED += AnimationCompleted;
		GetAnimatorController().ANIMATION_TRIGGER += AnimationEventTrigger;

		col_body.RECEIVE_HIT += ReceiveHit;

		col_hitDash.CONFIRM_HIT += ConfirmHit;
		col_hitDP.CONFIRM_HIT += ConfirmHit;
		col_hitSlash.CONFIRM_HIT += ConfirmHit;
		col_hitStomp.CONFIRM_HIT += ConfirmHit;

		gameCont_controller = FindObjectOfType<GameController>();

		i_currentLives = i_lives;
	}

	void Update()
	{
		// Nothing runs while paused or out of game, so the invulnerability, dash and wall lockout
		// timers don't advance then.
		if( GameController.IsPaused() )
		{
			return;
		}

		if( gameCont_controller != null )
		{
			if( gameCont_controller.GetGameState() == GameController.GAME_STATE.OUT_GAME )
			{
				return;
			}
		}

		// Runs before this frame's state changes, so hitboxes follow the state left by the
		// previous frame and by callbacks since then.
		AdjustColliders();

		if(GetPlayerState() != PLAYER_STATE.DEATH)
		{
			TouchedInGround = false;
			LeaveTheGround = false;

			// A jump launched last frame keeps IsGrounded false for one more frame instead of
			// taking the controller's reading.
			if( !b_ignoreNextGroundTouch )
			{
				IsGrounded = GetCharacterController().isGrounded;
			}
			b_ignoreNextGroundTouch = false;

			// Order matters: contacts are read before AttackProcessor and MovementProcessor use
			// WallGrabHit and FrontHit.
			LifeProcessor();

			ProcessWallGrabHit();
			ProcessFrontHit();

			AttackProcessor();
			MovementProcessor();
		}

		// The trail shows only in dash, stomp and dragon punch; this check runs even in DEATH, so
		// the trail turns off then.
		if( GetPlayerState() == PLAYER_STATE.ATTACK_DASH ||
			GetPlayerState() == PLAYER_STATE.ATTACK_STOMP ||
			GetPlayerState() == PLAYER_STATE.ATTACK_DP )
		{
			shadowTrail_myTrail.TurnOnOffTrail( true );
		}
		else
		{
			shadowTrail_myTrail.TurnOnOffTrail( false );
		}

		GetAnimatorController().UpdateAnimations();
	}

	/// <summary>
	/// Counts invulnerability down by frame time, clamped at 0, and kills the player once
	/// GameController reports the position beyond the off-screen margin.
	/// </summary>
	public void LifeProcessor()
	{
		f_currentInvulnerabilityTime -= GetFrameTime();

		if( f_currentInvulnerabilityTime < 0 )
		{
			f_currentInvulnerabilityTime = 0;
		}

		if( gameCont_controller != null )
		{
			if( gameCont_controller.CheckPlayerDie( GetPosition(), f_outOfScreenDieMargin ) )
			{
				Die();
			}
		}
	}

	/// <summary>
	/// Landing effects come first, then the wall grab, jump and dash processors change state. CalcX
	/// and CalcY then turn the final state into velocity, which one Move call applies, scaled by
	/// frame time and world scale.
	/// </summary>
	protected override void MovementProcessor()
	{
		if( GetCharacterController() == null || GetInput() == null )
		{
			return;
		}

		// On landing, a knockback that ends on ground simply ends; otherwise a stomp bounces back
		// up with a camera shake, and an air slash ends in IDLE. DP is re-authorized either way.
		if( TouchedInGround )
		{
			if( b_forcedJump && b_disableForcedJumpInGroundTouch )
			{
				b_forcedJump = false;
			}
			else
			{
				if(GetPlayerState() == PLAYER_STATE.ATTACK_STOMP)
				{
					gameCont_controller.ShakeCam();
					ForceJump(0, f_stompJumpPowerOnGround, f_stompJumpTimeOnHit, 0, false);
					PlaySound( SoundController.SFX.PLAYER_STOMP );
				}
				else if( GetPlayerState() == PLAYER_STATE.ATTACK_AIR_SLASH )
				{
					SetPlayerState( PLAYER_STATE.IDLE );
				}
			}
			b_authorizeDP = true;
		}

		WallGrabProcessor();

		JumpProcessor();
		DashProcessor();

		CalcX();
		CalcY();

		GetCharacterController().Move( GetCurrentVelocity() * GetFrameTime() * GlobalInfo.C_f_worldScale );

		// Keeps the character on the z = 0 plane.
		transform.position = new Vector3( transform.position.x, transform.position.y, 0 );

		// Snaps x so a point at go_wallRef's offset from the player lands on the wall contact.
		// Example: player at 5.0 and go_wallRef at 5.3 give dist 0.3; a contact at 7.0 then gives
		// x = 6.7.
		if( GetPlayerState() == PLAYER_STATE.WALL_GRAB )
		{
			float dist = ( go_wallRef.transform.position.x - transform.position.x );
			transform.position = new Vector3( WallGrabHitContactPoint.x - dist, transform.position.y, transform.position.z );
		}

		// Facing follows the sign of x velocity only in free-moving states; zero velocity keeps
		// the previous facing, and attacks, hit, wall grab and death keep it fixed.
		if(
			GetPlayerState() != PLAYER_STATE.WALL_GRAB &&
			GetPlayerState() != PLAYER_STATE.HIT &&
			GetPlayerState() != PLAYER_STATE.DEATH &&
			GetPlayerState() != PLAYER_STATE.ATTACK_SLASH &&
			GetPlayerState() != PLAYER_STATE.ATTACK_AIR_SLASH &&
			GetPlayerState() != PLAYER_STATE.ATTACK_DP &&
			GetPlayerState() != PLAYER_STATE.ATTACK_DASH )
		{
			if( GetCurrentVelocity().x > 0 )
			{
				OrientationIsRight = true;
			}
			else if( GetCurrentVelocity().x < 0 )
			{
				OrientationIsRight = false;
			}
		}
	}

	/// <summary>
	/// Picks horizontal velocity by state in priority order: death, forced jump, each attack, wall
	/// grab, ground run, then air drift.
	/// </summary>
	public void CalcX()
	{
		float x = 0;
		float orientationMultiplier = 1;

		// A single held direction wins; with both or neither held, the current facing is kept.
		// Example: facing left with both held gives -1; facing right with none held gives 1.
		GamePlayInputs inp = GetInput().GenericInput;

		if( OrientationIsRight )
		{
			if( inp.RightHolding )
			{
				orientationMultiplier = 1;
			}
			else if( inp.LeftHolding )
			{
				orientationMultiplier = -1;
			}
			else
			{
				orientationMultiplier = ( ( OrientationIsRight ) ? 1 : -1 );
			}
		}
		else
		{
			if( inp.LeftHolding )
			{
				orientationMultiplier = -1;
			}
			else if( inp.RightHolding )
			{
				orientationMultiplier = 1;
			}
			else
			{
				orientationMultiplier = ( ( OrientationIsRight ) ? 1 : -1 );
			}
		}

		if(GetPlayerState() == PLAYER_STATE.DEATH)
		{
			x = 0;
		}
		else if(b_forcedJump)
		{
			x = GetCurrentVelocity().x;
		}
		else if( GetPlayerState() == PLAYER_STATE.ATTACK_DASH )
		{
			x = f_dashXSpeed;
			if( !OrientationIsRight )
			{
				x = -f_dashXSpeed;
			}
		}
		else if( GetPlayerState() == PLAYER_STATE.ATTACK_SLASH )
		{
			x = 0;
		}
		else if( GetPlayerState() == PLAYER_STATE.ATTACK_AIR_SLASH )
		{
			x = f_airSlashXSpeed * orientationMultiplier;
			if( !( inp.LeftHolding || inp.RightHolding ) )
				x = 0;
		}
		else if( GetPlayerState() == PLAYER_STATE.ATTACK_DP )
		{
			x = v2_dpVelocity.x;
			if( !OrientationIsRight )
			{
				x *= -1;
			}
		}
		else if( GetPlayerState() == PLAYER_STATE.ATTACK_STOMP )
		{
			x = f_stompXSpeed * orientationMultiplier;
			if( !( inp.LeftHolding || inp.RightHolding ) )
				x = 0;
		}
		else if( GetPlayerState() == PLAYER_STATE.WALL_GRAB )
		{
			x = 0;
		}
		else if( IsGrounded )
		{
			x = f_runXSpeed * orientationMultiplier;

			if( !( inp.LeftHolding || inp.RightHolding ) )
			{
				x = 0;
			}

			if( x == 0 )
			{
				SetPlayerState( PLAYER_STATE.IDLE );
			}
			else
			{
				SetPlayerState( PLAYER_STATE.RUN );
			}
		}
		else
		{
			x = f_jumpXSpeed * orientationMultiplier;

			if( !( inp.LeftHolding || inp.RightHolding ) )
			{
				x = 0;
			}
		}

		// A front contact blocks only motion toward the facing side, and moving away from the wall
		// is kept. A run stopped this way shows as IDLE.
		if(FrontHit)
		{
			if( GetPlayerState() == PLAYER_STATE.WALL_GRAB )
			{
				x = 0;
			}

			if(
				( OrientationIsRight && x > 0 ) ||
				( !OrientationIsRight && x < 0 ) )
			{
				x = 0;

				if( IsGrounded && GetPlayerState() == PLAYER_STATE.RUN  )
				{
					SetPlayerState( PLAYER_STATE.IDLE );
				}
			}
		}

		SetCurrentXVelocity( x );
	}

	/// <summary>
	/// Dash and wall grab cancel any jump power. Stomp and falling add gravity to the current
	/// velocity, while dragon punch and rising jumps set the speed directly from a power that falls
	/// linearly with remaining time.
	/// </summary>
	public void CalcY()
	{
		float y = 0;

		if( GetPlayerState() == PLAYER_STATE.ATTACK_DASH )
		{
			SetJumpPower( 0, 0 );
			y = 0;
		}
		else if ( GetPlayerState() == PLAYER_STATE.WALL_GRAB )
		{
			SetJumpPower( 0, 0 );
			float climbSpeed = 0;

			if(GetInput().GenericInput.UpHolding)
			{
				climbSpeed = f_wallGrabYSpeed;
			}
			else if( GetInput().GenericInput.DownHolding )
			{
				climbSpeed = -f_wallGrabYSpeed;
			}

			y = climbSpeed;
		}
		else if( GetPlayerState() == PLAYER_STATE.ATTACK_STOMP )
		{
			// Gravity per frame is |C_f_gravity * f_weight| * dt, subtracted from last frame's
			// velocity and clamped below at f_stompMaxFallingVelocity.
			float temp = GetCurrentVelocity().y - Mathf.Abs( GlobalInfo.C_f_gravity * f_weight ) * GetFrameTime();
			y = Mathf.Clamp( temp, f_stompMaxFallingVelocity , float.PositiveInfinity );
		}
		else if(GetPlayerState() == PLAYER_STATE.ATTACK_DP)
		{
			// Power = remaining time * max power / max time - drag. Example: max 20, time 0.4,
			// drag 2; after 0.1 s, 0.3 * 20 / 0.4 - 2 = 13.
			f_currentJumpTimeAction -= GetFrameTime();

			f_currentJumpPower = ( ( f_currentJumpTimeAction * f_jumpMaxPower ) / f_jumpMaxTime );
			f_currentJumpPower -= f_dpDrag;

			y = f_currentJumpPower;
			// Once the power goes negative, the punch ends early as a normal jump with
			// f_dpEndJumpPower, the same hand-off AnimationCompleted makes.
			if( GetJumpPower() < 0 )
			{
				SetPlayerState( PLAYER_STATE.JUMP );
				SetJumpPower( f_dpEndJumpPower, f_jumpTime );
			}
		}
		else if( IsGrounded )
		{
			// Each grounded frame gets a small downward speed, so the Move call keeps pushing into
			// the floor; jump power is cleared.
			y = -GlobalInfo.C_f_gravity * f_weight * GetFrameTime();
			SetJumpPower( 0, 0 );
		}
		else
		{
			InAir = true;

			if(GetJumpPower() > 0)
			{
				// Same linear decay as the dragon punch, minus f_airResistence. Example: power 10,
				// time 0.5, resistance 1; after 0.1 s, 0.4 * 10 / 0.5 - 1 = 7.
				f_currentJumpTimeAction -= GetFrameTime();

				f_currentJumpPower = ( ( f_currentJumpTimeAction * f_jumpMaxPower ) / f_jumpMaxTime );
				f_currentJumpPower -= f_airResistence;

				y = f_currentJumpPower;
				// The rise ends when the power runs out or, if cancel is allowed, when jump is
				// released. A release while rising faster than f_cancelSpeed caps the speed first,
				// giving a short hop.
				if(GetJumpPower() < 0 || ( b_authorizeJumpCancel && GetInput().GenericInput.JumpReleased ))
				{
					f_currentJumpPower = 0;

					if( GetCurrentVelocity().y > f_cancelSpeed && GetInput().GenericInput.JumpReleased )
					{
						SetCurrentYVelocity( f_cancelSpeed );
					}

					float temp = GetCurrentVelocity().y - Mathf.Abs( GlobalInfo.C_f_gravity * f_weight ) * GetFrameTime();
					temp = Mathf.Clamp( temp, f_fallenSpeedLimit, float.PositiveInfinity );

					y = temp;
				}
			}
			else
			{
				// With no jump power left, the player falls under plain gravity, clamped at
				// f_fallenSpeedLimit.
				float temp = GetCurrentVelocity().y - Mathf.Abs( GlobalInfo.C_f_gravity * f_weight ) * GetFrameTime();
				temp = Mathf.Clamp( temp, f_fallenSpeedLimit, float.PositiveInfinity );

				y = temp;
			}
		}

		SetCurrentYVelocity( y );
	}

	/// <summary>
	/// Starts ground, multi and wall jumps from input, refills jumps on ground or wall, turns
	/// airborne non-attack states into JUMP, and ends forced jumps.
	/// </summary>
	public void JumpProcessor()
	{
		if( GetPlayerState() == PLAYER_STATE.WIN || GetPlayerState() == PLAYER_STATE.DEATH )
		{
			return;
		}
		if(
			GetInput().GenericInput.JumpPressed &&
			GetPlayerState() != PLAYER_STATE.ATTACK_SLASH &&
			GetPlayerState() != PLAYER_STATE.ATTACK_AIR_SLASH &&
			GetPlayerState() != PLAYER_STATE.ATTACK_STOMP &&
			GetPlayerState() != PLAYER_STATE.ATTACK_DP &&
			GetPlayerState() != PLAYER_STATE.ATTACK_DASH &&
			GetPlayerState() != PLAYER_STATE.HIT &&
			!b_forcedJump )
		{
			// A jump is allowed while the count is 0 or count - 1 < i_multJumpCount. With
			// i_multJumpCount 1, counts 0 and 1 pass and 2 fails: one ground jump plus one air
			// jump.
			if(i_currentJumpCount == 0 || ( ( i_currentJumpCount - 1 ) < i_multJumpCount ))
			{
				bool authorize = false;
				
				// From a wall grab, a jump needs the direction away from the wall held alone:
				// facing right (toward the wall) means holding left without right.
				if( GetPlayerState() == PLAYER_STATE.WALL_GRAB )
				{
					if(
						( OrientationIsRight && GetInput().GenericInput.LeftHolding && !GetInput().GenericInput.RightHolding ) ||
						( !OrientationIsRight && GetInput().GenericInput.RightHolding && !GetInput().GenericInput.LeftHolding ) )
					{
						authorize = true;
					}
				}
				else
				{
					authorize = true;
				}

				if( authorize )
				{
					i_currentJumpCount++;
					InAir = true;
					IsGrounded = false;
					// The first-jump power is overridden by the multi-jump power for later jumps,
					// or by the wall-jump power for a first jump off a wall, which also starts the
					// wall grab lockout.
					SetJumpPower( f_jumpPower, f_jumpTime );
					if( i_currentJumpCount > 1 )
					{
						SetJumpPower( f_multJumpPower, f_multJumpTime );
					}
					else
					{
						if( GetPlayerState() == PLAYER_STATE.WALL_GRAB )
						{
							SetJumpPower( f_wallJumpPower, f_wallJumpTime );
							f_currentTimeToAuthorizeNextWallGrab = f_timeToAuthorizeWallGrabAfterJump;
						}
					}

					// Vertical speed is reset so the new rise starts from zero.
					SetCurrentYVelocity( 0 );
					SetPlayerState( PLAYER_STATE.JUMP );
				}
			}
		}

		// Touching ground or holding a wall refills every jump.
		if( IsGrounded || GetPlayerState() == PLAYER_STATE.WALL_GRAB )
		{
			InAir = false;
			i_currentJumpCount = 0;
		}
		else if( InAir &&
			GetPlayerState() != PLAYER_STATE.HIT &&
			GetPlayerState() != PLAYER_STATE.ATTACK_AIR_SLASH &&
			GetPlayerState() != PLAYER_STATE.ATTACK_STOMP &&
			GetPlayerState() != PLAYER_STATE.ATTACK_DP &&
			GetPlayerState() != PLAYER_STATE.ATTACK_DASH )
		{
			SetPlayerState( PLAYER_STATE.JUMP );
		}

		// Leaving the ground without jumping still uses up the first jump, so only the multi jumps
		// remain.
		if(InAir && i_currentJumpCount < 1)
		{
			i_currentJumpCount = 1;
		}

		// A timed forced jump counts down to 0, and a ground-released one waits for IsGrounded.
		// One with neither (zero time, no ground release) ends on its first pass here.
		if( f_currentTimeToEnableControlInJump > 0 && !b_disableForcedJumpInGroundTouch )
		{
			f_currentTimeToEnableControlInJump -= GetFrameTime();

			if( f_currentTimeToEnableControlInJump <= 0 )
			{
				f_currentTimeToEnableControlInJump = 0;
				b_forcedJump = false;
			}
		}
		else if( b_disableForcedJumpInGroundTouch )
		{
			if( IsGrounded )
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
	/// Times the dash down; on expiry the state becomes NONE, which CalcX (on ground) or the next
	/// JumpProcessor (in air) turns into IDLE, RUN or JUMP.
	/// </summary>
	public void DashProcessor()
	{
		if( GetPlayerState() == PLAYER_STATE.WIN || GetPlayerState() == PLAYER_STATE.DEATH )
		{
			return;
		}

		if( GetPlayerState() == PLAYER_STATE.ATTACK_DASH )
		{
			f_currentDashTime -= GetFrameTime();
			if(f_currentDashTime < 0)
			{
				f_currentDashTime = 0;
				SetPlayerState( PLAYER_STATE.NONE );
			}
		}

		// One dash per airtime: it is re-authorized only on the ground or a wall, or by a stomp or
		// DP hit in ConfirmHit.
		if( GetPlayerState() != PLAYER_STATE.ATTACK_DASH && ( IsGrounded || GetPlayerState() == PLAYER_STATE.WALL_GRAB ) )
		{
			b_authorizeDash = true;
			f_currentDashTime = 0;
		}
	}

	/// <summary>
	/// During the lockout after a wall jump or release, nothing else here runs, so the player can't
	/// re-grab at once.
	/// </summary>
	void WallGrabProcessor()
	{
		if( GetPlayerState() == PLAYER_STATE.WIN || GetPlayerState() == PLAYER_STATE.DEATH )
		{
			return;
		}
		if( f_currentTimeToAuthorizeNextWallGrab > 0 )
		{
			f_currentTimeToAuthorizeNextWallGrab -= GetFrameTime();
		}
		else
		{
			// Reaching the ground while grabbing drops the grab to NONE.
			if( IsGrounded && GetPlayerState() == PLAYER_STATE.WALL_GRAB )
			{
				SetPlayerState( PLAYER_STATE.NONE );
			}
			
			if( GetPlayerState() == PLAYER_STATE.WALL_GRAB )
			{
				// When the grab slides past the wall's end, holding up vaults over with a forced
				// jump; otherwise the player simply falls. Either way the lockout restarts.
				if( !WallGrabHit )
				{
					if(GetInput().GenericInput.UpHolding)
						ForceJump( v2_wallGrabFinishJumpPower.x, v2_wallGrabFinishJumpPower.y, f_wallGrabFinishJumpTime, 0, false);
					else
						DropJump();
					f_currentTimeToAuthorizeNextWallGrab = f_timeToAuthorizeWallGrabAfterJump;
				}	
			}
			else if (
				WallGrabHit &&
				GetPlayerState() != PLAYER_STATE.WALL_GRAB &&
				GetPlayerState() != PLAYER_STATE.HIT &&
				GetPlayerState() != PLAYER_STATE.ATTACK_DP &&
				InAir )
			{
				// A grab needs an airborne wall contact while holding toward the facing side; it
				// stops all motion and turns the player to face the wall.
				if(	( OrientationIsRight && GetInput().GenericInput.RightHolding ) ||
					( !OrientationIsRight && GetInput().GenericInput.LeftHolding ) )
				{
					InAir = false;
					SetJumpPower( 0, 0 );
					SetCurrentVelocity( 0, 0 );
					SetPlayerState( PLAYER_STATE.WALL_GRAB );
					OrientationIsRight = b_wallSide;
				}
			}
		}
	}

	/// <summary>
	/// Attacks start only from JUMP, IDLE, RUN or WALL_GRAB. Priority is dash, then dragon punch,
	/// then stomp or air slash while in JUMP, then slash on the ground.
	/// </summary>
	private void AttackProcessor()
	{
		// Leaving any attack state disarms the hitboxes until the next Attack animation event.
		if(
			GetPlayerState() != PLAYER_STATE.ATTACK_AIR_SLASH &&
			GetPlayerState() != PLAYER_STATE.ATTACK_DASH &&
			GetPlayerState() != PLAYER_STATE.ATTACK_DP &&
			GetPlayerState() != PLAYER_STATE.ATTACK_SLASH &&
			GetPlayerState() != PLAYER_STATE.ATTACK_STOMP )
		{
			b_enableAttack = false;
		}	

		if( GetPlayerState() == PLAYER_STATE.WIN || GetPlayerState() == PLAYER_STATE.DEATH )
		{
			return;
		}

		if( GetInput() == null )
		{
			return;
		}

		if( GetPlayerState() != PLAYER_STATE.ATTACK_DP && ( IsGrounded || GetPlayerState() == PLAYER_STATE.WALL_GRAB ) )
		{
			b_authorizeDP = true;
		}

		if( GetPlayerState() != PLAYER_STATE.JUMP &&
			GetPlayerState() != PLAYER_STATE.IDLE &&
			GetPlayerState() != PLAYER_STATE.RUN &&
			GetPlayerState() != PLAYER_STATE.WALL_GRAB )
		{
			return;
		}

		// Dash is not available from a wall grab, but the dragon punch is.
		if( GetInput().GenericInput.DashPressed && b_authorizeDash && GetPlayerState() != PLAYER_STATE.WALL_GRAB )
		{
			SetPlayerState( PLAYER_STATE.ATTACK_DASH );
			PlaySound( SoundController.SFX.PLAYER_DASH );
			b_authorizeDash = false;
			f_currentDashTime = f_dashTime;
		}
		else if( GetInput().GenericInput.DragonPunchPressed && b_authorizeDP )
		{
			SetPlayerState( PLAYER_STATE.ATTACK_DP );
			SetJumpPower( v2_dpVelocity.y, f_dpTime );
			b_authorizeDP = false;
			PlaySound( SoundController.SFX.PLAYER_UPPER );
		}
		else if( GetPlayerState() == PLAYER_STATE.JUMP && GetPlayerState() != PLAYER_STATE.WALL_GRAB )
		{
			if(GetInput().GenericInput.StompPressed)
			{
				// A stomp started while rising faster than the margin has its upward speed cut to
				// f_stompStartSmoth first.
				if( GetCurrentVelocity().y > f_stompStartSmothMargin )
				{
					SetCurrentYVelocity( f_stompStartSmoth );
				}
				SetPlayerState( PLAYER_STATE.ATTACK_STOMP );
			}
			else if( GetInput().GenericInput.AttackPressed )
			{
				SetPlayerState( PLAYER_STATE.ATTACK_AIR_SLASH );
			}
		}
		else if( GetInput().GenericInput.AttackPressed )
		{
			if( GetPlayerState() == PLAYER_STATE.IDLE || GetPlayerState() == PLAYER_STATE.RUN )
			{
				SetPlayerState( PLAYER_STATE.ATTACK_SLASH );
			}
		}
	}

	/// <summary>
	/// Launches the player with a fixed x velocity and jump power, taking over horizontal control;
	/// the last two arguments decide when JumpProcessor hands control back.
	/// </summary>
	private void ForceJump(float xForce, float yForce, float jumpTime, float forcedJumpTimeToEnableInput, bool disableInGroundTouch)
	{
		if( GetPlayerState() == PLAYER_STATE.WIN || GetPlayerState() == PLAYER_STATE.DEATH )
		{
			return;
		}

		SetPlayerState( PLAYER_STATE.JUMP );
		InAir = true;
		IsGrounded = false;
		b_forcedJump = true;
		b_ignoreNextGroundTouch = true;

		SetCurrentXVelocity( xForce );
		SetJumpPower( yForce, jumpTime );

		f_currentTimeToEnableControlInJump = forcedJumpTimeToEnableInput;
		b_disableForcedJumpInGroundTouch = disableInGroundTouch;
	}

	/// <summary>
	/// Starts a fall without jump power or forced control, as when letting go of a wall.
	/// </summary>
	private void DropJump()
	{
		if( GetPlayerState() == PLAYER_STATE.WIN || GetPlayerState() == PLAYER_STATE.DEATH )
		{
			return;
		}

		SetPlayerState( PLAYER_STATE.JUMP );
		InAir = true;
		IsGrounded = false;
		b_forcedJump = false;
		b_ignoreNextGroundTouch = true;
	}

	/// <summary>
	/// Recomputed from scratch each frame from the wall-grab trigger; b_wallSide keeps its last
	/// value while there is no contact.
	/// </summary>
	private void ProcessWallGrabHit()
	{
		WallGrabHitContactPoint = Vector2.zero;
		WallGrabHit = false;

		if( tCol_wallGrab == null )
		{
			return;
		}

		WallGrabHit = tCol_wallGrab.GetValidContact();
		if( WallGrabHit )
		{
			Bounds colliderBounds = tCol_wallGrab.GetLastCollider().bounds;

			WallGrabHitContactPoint = GetContactPoint(GetPosition(), colliderBounds);

			b_wallSide = GetPosition().x < colliderBounds.center.x;
		}
	}

	private void ProcessFrontHit()
	{
		FrontHitContactPoint = Vector2.zero;
		FrontHit = false;

		if( tCol_frontHit == null )
		{
			return;
		}

		FrontHit = tCol_frontHit.GetValidContact();
		if( FrontHit )
		{
			Bounds colliderBounds = tCol_frontHit.GetLastCollider().bounds;

			FrontHitContactPoint = GetContactPoint( GetPosition(), colliderBounds );
		}
	}

	/// <summary>
	/// Each axis returns the face of bounds nearest GetPosition(), and keeps origin's coordinate
	/// where the centers match. Example: box center x 10, extents x 1, player at x 8 gives x 9.
	/// </summary>
	private Vector2 GetContactPoint( Vector2 origin, Bounds bounds )
	{
		Vector2 returnVector = origin;

		if( bounds.center.x < GetPosition().x )
		{
			returnVector.x = bounds.center.x + bounds.extents.x;
		}
		else if( bounds.center.x > GetPosition().x )
		{
			returnVector.x = bounds.center.x - bounds.extents.x;
		}

		if( bounds.center.y < GetPosition().y )
		{
			returnVector.y = bounds.center.y + bounds.extents.y;
		}
		else if( bounds.center.y > GetPosition().y )
		{
			returnVector.y = bounds.center.y - bounds.extents.y;
		}

		return returnVector;
	}

	/// <summary>
	/// Enables the hitbox object for the current state, and HIT and DEATH deactivate the body
	/// collider object too. Every hitbox stays off until b_enableAttack is set.
	/// </summary>
	private void AdjustColliders()
	{
		if(
			col_body == null ||
			col_hitDash == null ||
			col_hitDP == null ||
			col_hitSlash == null ||
			col_hitStomp == null )
		{
			return;
		}
		
		switch(GetPlayerState())
		{
			case PLAYER_STATE.ATTACK_SLASH:
			case PLAYER_STATE.ATTACK_AIR_SLASH:
				col_body.gameObject.SetActive( true );
				col_hitSlash.gameObject.SetActive( true );
				col_hitDash.gameObject.SetActive( false );
				col_hitDP.gameObject.SetActive( false );
				col_hitStomp.gameObject.SetActive( false );
				break;
			case PLAYER_STATE.ATTACK_DASH:
				col_body.gameObject.SetActive( true );
				col_hitSlash.gameObject.SetActive( false );
				col_hitDash.gameObject.SetActive( true );
				col_hitDP.gameObject.SetActive( false );
				col_hitStomp.gameObject.SetActive( false );
				break;
			case PLAYER_STATE.ATTACK_DP:
				col_body.gameObject.SetActive( true );
				col_hitSlash.gameObject.SetActive( false );
				col_hitDash.gameObject.SetActive( false );
				col_hitDP.gameObject.SetActive( true );
				col_hitStomp.gameObject.SetActive( false );
				break;
			case PLAYER_STATE.ATTACK_STOMP:
				col_body.gameObject.SetActive( true );
				col_hitSlash.gameObject.SetActive( false );
				col_hitDash.gameObject.SetActive( false );
				col_hitDP.gameObject.SetActive( false );
				col_hitStomp.gameObject.SetActive( true );
				break;
			case PLAYER_STATE.HIT:
			case PLAYER_STATE.DEATH:
				col_body.gameObject.SetActive( false );
				col_hitSlash.gameObject.SetActive( false );
				col_hitDash.gameObject.SetActive( false );
				col_hitDP.gameObject.SetActive( false );
				col_hitStomp.gameObject.SetActive( false );
				break;
			default:
				col_body.gameObject.SetActive( true );
				col_hitSlash.gameObject.SetActive( false );
				col_hitDash.gameObject.SetActive( false );
				col_hitDP.gameObject.SetActive( false );
				col_hitStomp.gameObject.SetActive( false );
				break;
		}

		if(!b_enableAttack)
		{
			col_hitSlash.gameObject.SetActive( false );
			col_hitDash.gameObject.SetActive( false );
			col_hitDP.gameObject.SetActive( false );
			col_hitStomp.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Shows a spark, counts the combo and tracks its maximum, then grants follow-ups by attack. A
	/// stomp bounces up and restores dash, DP and jumps, a dash hit restores DP, and a DP hit
	/// restores dash.
	/// </summary>
	private void ConfirmHit(GameObject other)
	{
		ShowSpark();

		i_comboCount++;

		PlaySound( SoundController.SFX.ENEMY_DEATH );

		if( KILL_ENEMY != null )
		{
			KILL_ENEMY();
		}

		if( GetComboCount() > GetMaxComboCount() )
		{
			i_maxComboCount = GetComboCount();
		}

		if(GetPlayerState() == PLAYER_STATE.ATTACK_STOMP)
		{
			b_authorizeDP = true;
			b_authorizeDash = true;
			gameCont_controller.ShakeCam();
			// ForceJump marks the player airborne, so JumpProcessor counts the bounce as the first
			// jump, leaving every multi jump.
			i_currentJumpCount = 0;
			ForceJump( 0, f_stompJumpPowerOnHit, f_stompJumpTimeOnHit, 0, false );
			PlaySound( SoundController.SFX.PLAYER_STOMP );
		}
		else if (GetPlayerState() == PLAYER_STATE.ATTACK_DASH)
		{
			b_authorizeDP = true;
		}
		else if(GetPlayerState() == PLAYER_STATE.ATTACK_DP)
		{
			b_authorizeDash = true;
		} 
	}

	/// <summary>
	/// Ignored during invulnerability. Each hit clears the combo and costs a life; at 0 lives the
	/// player dies, otherwise invulnerability starts and, unless on a wall, the player is knocked
	/// back.
	/// </summary>
	private void ReceiveHit(GameObject other)
	{
		if(GetInInvulnerabilityTime())
		{
			return;
		}

		i_comboCount = 0;
		i_currentLives--;

		if(gameCont_controller != null)
		{
			gameCont_controller.ReceiveHit();
		}

		if(i_currentLives <= 0)
		{
			Die();
		}
		else
		{
			f_currentInvulnerabilityTime = f_invulnerabilityTime;

			if(GetPlayerState() != PLAYER_STATE.WALL_GRAB)
			{
				float xForce = f_damageXSpeed;

				// The player faces the attacker and is pushed the other way: an attacker to the
				// right gives a negative x force and right facing.
				OrientationIsRight = false;
				if(other.transform.position.x > GetPosition().x)
				{
					xForce = -xForce;
					OrientationIsRight = true;
				}

				// Because disableInGroundTouch is true, the knockback ends on landing rather than
				// by its 0.5 s timer; the state is then changed from JUMP to HIT.
				ForceJump( xForce, f_damageJumpPower, f_damageTime, 0.5f ,true );
				SetPlayerState( PLAYER_STATE.HIT );
			}

			PlaySound( SoundController.SFX.PLAYER_HIT );
		}
	}

	/// <summary>
	/// Only notifies GameController of the win; no player state changes here.
	/// </summary>
	public void ReachEnd()
	{
		if(gameCont_controller != null)
		{
			gameCont_controller.PlayerWin();
		}
	}

	/// <summary>
	/// Returns the player to the Awake position with lives, combos, and jump, dash and wall timers
	/// cleared, and restores the collisions Die turned off. Dash and DP stay unauthorized until the
	/// ground re-authorizes them.
	/// </summary>
	public void ResetPlayer()
	{
		transform.position = v3_startPosition;

		b_forcedJump = false;

		f_currentJumpPower = 0;
		f_currentJumpTimeAction = 0;
		f_jumpMaxPower = 0;
		f_jumpMaxTime = 0;
		f_currentTimeToEnableControlInJump = 0;
		i_currentJumpCount = 0;

		f_currentTimeToAuthorizeNextWallGrab = 0;

		f_currentDashTime = 0;
		b_authorizeDash = false;
		b_authorizeDP = false;
		b_disableForcedJumpInGroundTouch = false;

		i_currentLives = i_lives;
		i_comboCount = 0;
		i_maxComboCount = 0;

		GetCharacterController().detectCollisions = true;

		SetCurrentVelocity(Vector2.zero);
		SetPlayerState( PLAYER_STATE.IDLE );
		GetAnimatorController().UpdateAnimations();

		b_enableAttack = false;
	}

	/// <summary>
	/// Later calls while already in DEATH do nothing. Update then skips every processor, and
	/// AdjustColliders turns every collider object off.
	/// </summary>
	public void Die()
	{
		if( GetPlayerState() == PLAYER_STATE.DEATH )
		{
			return;
		}

		PlaySound( SoundController.SFX.PLAYER_DEATH );

		SetPlayerState( PLAYER_STATE.DEATH );
		GetAnimatorController().PlayDeathParticles();
		GetCharacterController().detectCollisions = false;
		GetAnimatorController().UpdateAnimations();

		if(gameCont_controller != null)
		{
			gameCont_controller.PlayerDie();
		}
	}

	/// <summary>
	/// item is not read; the method plays the coin sound and raises GET_ITEM.
	/// </summary>
	public void GetItem(Item item)
	{
		PlaySound( SoundController.SFX.COIN );

		if( GET_ITEM != null )
		{
			GET_ITEM();
		}
	}

	/// <summary>
	/// Fires for any clip, and only the state decides the result. A slash returns to IDLE, an air
	/// slash to NONE (settled by the next frame's processors), and a DP hands off to a jump with
	/// f_dpEndJumpPower.
	/// </summary>
	private void AnimationCompleted(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip)
	{
		if(GetPlayerState() == PLAYER_STATE.ATTACK_SLASH)
		{
			SetPlayerState( PLAYER_STATE.IDLE );
		}
		else if( GetPlayerState() == PLAYER_STATE.ATTACK_AIR_SLASH )
		{
			SetPlayerState( PLAYER_STATE.NONE );
		}
		else if( GetPlayerState() == PLAYER_STATE.ATTACK_DP )
		{
			SetPlayerState( PLAYER_STATE.JUMP );
			SetJumpPower( f_dpEndJumpPower, f_jumpTime );
		}
	}

	/// <summary>
	/// A frame tagged Attack arms the hitboxes; they stay armed until AttackProcessor sees a
	/// non-attack state.
	/// </summary>
	private void AnimationEventTrigger(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip, int frameid)
	{
		tk2dSpriteAnimationFrame frame = clip.GetFrame( frameid );
		if(frame.eventInfo == "Attack")
		{
			b_enableAttack = true;
		}
	}

	/// <summary>
	/// Places a spark at the anchor object for the current attack state; states without an anchor
	/// show nothing.
	/// </summary>
	private void ShowSpark()
	{
		GameObject sparkObject = null;

		PLAYER_STATE state = GetPlayerState();

		switch(state)
		{
			case PLAYER_STATE.ATTACK_SLASH:
				sparkObject = go_normalSpark;
				break;
			case PLAYER_STATE.ATTACK_AIR_SLASH:
				sparkObject = go_jumpSpark;
				break;
			case PLAYER_STATE.ATTACK_DASH:
				sparkObject = go_dashSpark;
				break;
			case PLAYER_STATE.ATTACK_DP:
				sparkObject = go_upperSpark;
				break;
			case PLAYER_STATE.ATTACK_STOMP:
				sparkObject = go_stompSpark;
				break;
		}

		if(sparkObject == null)
		{
			return;
		}

		tk2dSpriteAnimator anim = null;
		// The loop ends on its first element, so only list_sparks[0] is used, and nothing shows if
		// it is null or still playing.
		for( int i = 0; i < list_sparks.Count; i++ )
		{
			if(list_sparks[i] == null)
			{
				return;
			}

			if( list_sparks[i].Playing )
			{
				return;
			}
			else
			{
				anim = list_sparks[i];
				break;
			}
		}

		if(anim == null && list_sparks.Count >= 1)
		{
			anim = list_sparks[0];
		}

		if(anim == null)
		{
			return;
		}

		// Detached from its parent so the spark stays where it was placed while the player moves.
		anim.transform.parent = null;
		anim.gameObject.SetActive( true );
		anim.Play();
		anim.transform.position = sparkObject.transform.position;
	}

	/// <summary>
	/// Does nothing when no SoundController instance exists.
	/// </summary>
	private void PlaySound(SoundController.SFX sfx)
	{
		if( SoundController.Instance == null )
		{
			return;
		}

		SoundController.Instance.PlaySFX( sfx );
	}
}
