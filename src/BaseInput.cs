using UnityEngine;

/// <summary>
/// Source of a GamePlayInputs for a player or an enemy. Subclasses fill GenericInput in
/// CustomUpdate; a plain BaseInput holds nothing.
/// </summary>
public class BaseInput : MonoBehaviour
{
    [Header("Inputs")]
    public GamePlayInputs GenericInput = new GamePlayInputs();

    private bool b_disabledInput;

    // -----------------------------------------------------

    // No Start here: EnemyIA declares its own public virtual Start.

    void Update()
    {
        // While disabled nothing is written, so the inputs keep their last values.
        if (b_disabledInput)
        {
            return;
        }

        CustomUpdate();

        GenericInput.UpdateEdges();
    }

    public virtual void CustomUpdate()
    {
    }

    // -----------------------------------------------------

    public void EnableInput()
    {
        b_disabledInput = false;
    }

    public void DisableInput()
    {
        b_disabledInput = true;
    }

    protected bool GetDisabledInput()
    {
        return b_disabledInput;
    }
}
