/*
 * Moves a floating enemy by setting its local position directly. Its height follows a sine wave
 * around the y it had at Start, and x moves at f_xSpeed units per second. The usual checks still
 * run first: not disabled, not paused, in play, targets present, AI started and nobody dead.
 * GenericInput is also filled with left held, giving an XAxis of -1. ResetCheck stops the AI and
 * sets the wave back to the start of its cycle.
 */
using UnityEngine;


public class SkullGhostIA : EnemyIA
{
    [Header ("Bounce")]

    public float f_amplitude;

    public float f_bSpeed;

    public float f_xSpeed;

    private float f_startY;

    private Vector3 v3_newPosi;

    // ----------------------------------

    private bool b_authorizeUpdate;

    private float f_cycle;

    /// <summary>
    /// One full sine period; f_cycle is set back to 0 once it reaches this value.
    /// </summary>
    private float f_cycleReset = 2*Mathf.PI;

    // -----------------------------------------------------

    // -----------------------------------------------------

    public override void Start ()
    {
        base.Start();

        // The starting local position is stored before any movement, so the bounce is centred on
        // where the object was placed; z also keeps this value.
        v3_newPosi = this.transform.localPosition;

        f_startY = v3_newPosi.y;
    }

    // -----------------------------------------------------

    public override void StartIA ()
    {
        // not start on dialog or out game

        if (GameController.Instance != null)
        {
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

        this.enemy_myMaster.Activate(true);

        // Unlike SamuraiIA, starting sets no orientation or timers, only the authorisation flag.
        b_authorizeUpdate = true;

        // reset force sequence

        b_forceStart = false;
    }
    
    public override void ResetCheck ()
    {
        b_authorizeUpdate = false;

        // With the phase back at 0, the next update puts the enemy at f_startY; x is not restored.
        f_cycle = 0f;
    }

    public override void CustomUpdate ()
    {
        // disabled chances

        if (GetDisabledInput() || GameController.IsPaused())
        {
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

        // walk chances

        GenericInput.LeftHolding = true;
       
        // save x axis direction

        if (GenericInput.RightHolding)
        {
           GenericInput.XAxis = 1.0f;
        }
        else if (GenericInput.LeftHolding)
        {
           // LeftHolding was set just above, so every update that gets this far ends with XAxis at
           // -1.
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

        // cycle ia bounce

        f_cycle += f_bSpeed * Time.deltaTime;

        // Example: with f_bSpeed equal to π and f_amplitude 0.5, the cycle wraps every 2 seconds
        // and y swings between f_startY - 0.5 and f_startY + 0.5.
        if (f_cycle>=f_cycleReset)
        {
            f_cycle = 0f;
        }

        // new posi

        v3_newPosi.y = f_startY + f_amplitude*Mathf.Sin(f_cycle);

        // x advances from the current local x, so a positive f_xSpeed moves right in local space
        // regardless of the input flags set above.
        v3_newPosi.x = this.transform.localPosition.x + f_xSpeed * Time.deltaTime;

        // move

        this.transform.localPosition = v3_newPosi;
    }
}
