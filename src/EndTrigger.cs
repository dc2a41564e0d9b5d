using UnityEngine;

/// <summary>
/// The level's end: the player wins once when its x passes this object's x.
/// </summary>
public class EndTrigger : MonoBehaviour
{
    [Header("Setup")]
    public Player player_target;

    private bool b_triggered;
    private bool b_makeReset;

    // -----------------------------------------------------

    void Start()
    {
        if (player_target == null)
        {
            player_target = FindObjectOfType<Player>();
        }
    }

    /// <summary>
    /// Fires once, and rearms only after it has fired and the game then asks for a reset.
    /// </summary>
    void LateUpdate()
    {
        if (GameController.MakeReset() && b_makeReset)
        {
            Reset();
        }

        if (player_target == null || b_triggered)
        {
            return;
        }

        if (player_target.transform.position.x > this.transform.position.x)
        {
            b_triggered = true;
            b_makeReset = true;

            player_target.ReachEnd();
        }
    }

    public void Reset()
    {
        b_triggered = false;
        b_makeReset = false;
    }
}
