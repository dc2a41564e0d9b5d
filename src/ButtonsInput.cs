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
        GenericInput.LeftHolding = IsHolding(ui_left);
        GenericInput.RightHolding = IsHolding(ui_right);
        GenericInput.UpHolding = IsHolding(ui_up);
        GenericInput.DownHolding = IsHolding(ui_down);
        GenericInput.JumpHolding = IsHolding(ui_jump);
        GenericInput.AttackHolding = IsHolding(ui_attack);
        GenericInput.DragonPunchHolding = IsHolding(ui_dragonPunch);
        GenericInput.StompHolding = IsHolding(ui_stomp);
        GenericInput.DashHolding = IsHolding(ui_dash);

        // save x axis direction

        if (GenericInput.RightHolding)
        {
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

    // A button that is not set up is never held.
    private bool IsHolding(tk2dUIItem item)
    {
        return item != null && item.IsPressed;
    }
}
