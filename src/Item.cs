using UnityEngine;

/// <summary>
/// A coin: the player's body takes it once, it hides, and it is back when the level restarts.
/// </summary>
public class Item : MonoBehaviour
{
    [Header("Setup")]
    public GameObject go_content;
    public Collider collider_myCollider;

    private bool b_taken;
    private bool b_makeReset;

    // -----------------------------------------------------

    public void OnTriggerEnter(Collider collider)
    {
        if (b_taken)
        {
            return;
        }

        // only the player's body takes it
        PlayerCollider playerCollider = collider.GetComponent<PlayerCollider>();
        if (playerCollider == null || playerCollider.player_myPlayer == null)
        {
            return;
        }
        if (playerCollider.enum_type != GameplayCollider.COLLIDER_TYPE.BODY)
        {
            return;
        }

        b_taken = true;
        b_makeReset = true;

        playerCollider.player_myPlayer.GetItem(this);

        // Hidden, not deactivated, so LateUpdate still runs to bring it back.
        if (go_content != null)
        {
            go_content.SetActive(false);
        }
        if (collider_myCollider != null)
        {
            collider_myCollider.enabled = false;
        }
    }

    void LateUpdate()
    {
        // b_makeReset keeps a reset request from touching a coin that was not taken.
        if (GameController.MakeReset() && b_makeReset)
        {
            Reset();
        }
    }

    public void Reset()
    {
        if (go_content != null)
        {
            go_content.SetActive(true);
        }
        if (collider_myCollider != null)
        {
            collider_myCollider.enabled = true;
        }

        b_taken = false;
        b_makeReset = false;
    }
}
