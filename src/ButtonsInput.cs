/*
 * Copies the state of nine on-screen tk2dUIItem buttons into GenericInput's Holding fields.
 * BaseInput.Update calls CustomUpdate each frame unless input is disabled, then UpdateEdges turns
 * these values into one-frame Pressed and Released edges.
 */
using UnityEngine;

/// <summary>
/// On-screen button control: each action is held while its button is down.
/// </summary>
public class ButtonsInput : BaseInput
{
    [Header("Buttons")]
    public tk2dUIItem ui_left;
    public tk2dUIItem ui_right;
    public tk2dUIItem ui_up;
    public tk2dUIItem ui_down;
    public tk2dUIItem ui_jump;
    public tk2dUIItem ui_attack;
    public tk2dUIItem ui_dragonPunch;
    public tk2dUIItem ui_stomp;
    public tk2dUIItem ui_dash;

    // -----------------------------------------------------

    public override void CustomUpdate()
    {
        // All nine button fields are read every frame, so each one must be assigned.
        GenericInput.LeftHolding = ui_left.IsPressed;
        GenericInput.RightHolding = ui_right.IsPressed;
        GenericInput.UpHolding = ui_up.IsPressed;
        GenericInput.DownHolding = ui_down.IsPressed;
        GenericInput.JumpHolding = ui_jump.IsPressed;
        GenericInput.AttackHolding = ui_attack.IsPressed;
        GenericInput.DragonPunchHolding = ui_dragonPunch.IsPressed;
        GenericInput.StompHolding = ui_stomp.IsPressed;
        GenericInput.DashHolding = ui_dash.IsPressed;
    }
}
