using UnityEngine;

/// <summary>
/// Virtual pad shared by the player's controls and the enemy AIs. The Holding fields are written
/// every frame; UpdateEdges turns them into the Pressed/Released edges that Player and Enemy read.
/// </summary>
public class GamePlayInputs
{
    // held this frame

    public bool LeftHolding;
    public bool RightHolding;
    public bool UpHolding;
    public bool DownHolding;
    public bool JumpHolding;
    public bool AttackHolding;
    public bool DragonPunchHolding;
    public bool StompHolding;
    public bool DashHolding;

    // directions as axes (-1, 0 or 1)

    public float XAxis;
    public float YAxis;

    // held on the frame before

    private bool b_lastJumpHolding;
    private bool b_lastAttackHolding;
    private bool b_lastDragonPunchHolding;
    private bool b_lastStompHolding;
    private bool b_lastDashHolding;

    // edges of this frame

    private bool b_jumpPressed;
    private bool b_jumpReleased;
    private bool b_attackPressed;
    private bool b_dragonPunchPressed;
    private bool b_stompPressed;
    private bool b_dashPressed;

    // -----------------------------------------------------

    public bool JumpPressed
    {
        get
        {
            return b_jumpPressed;
        }
    }

    public bool JumpReleased
    {
        get
        {
            return b_jumpReleased;
        }
    }

    public bool AttackPressed
    {
        get
        {
            return b_attackPressed;
        }
    }

    public bool DragonPunchPressed
    {
        get
        {
            return b_dragonPunchPressed;
        }
    }

    public bool StompPressed
    {
        get
        {
            return b_stompPressed;
        }
    }

    public bool DashPressed
    {
        get
        {
            return b_dashPressed;
        }
    }

    // -----------------------------------------------------

    /// <summary>
    /// Called once per frame after the Holding fields are written: an edge lasts one frame, then
    /// this frame's Holding values are kept for the next call.
    /// </summary>
    public void UpdateEdges()
    {
        b_jumpPressed = JumpHolding && !b_lastJumpHolding;
        b_jumpReleased = !JumpHolding && b_lastJumpHolding;
        b_attackPressed = AttackHolding && !b_lastAttackHolding;
        b_dragonPunchPressed = DragonPunchHolding && !b_lastDragonPunchHolding;
        b_stompPressed = StompHolding && !b_lastStompHolding;
        b_dashPressed = DashHolding && !b_lastDashHolding;

        b_lastJumpHolding = JumpHolding;
        b_lastAttackHolding = AttackHolding;
        b_lastDragonPunchHolding = DragonPunchHolding;
        b_lastStompHolding = StompHolding;
        b_lastDashHolding = DashHolding;
    }
}
