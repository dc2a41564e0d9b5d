using UnityEngine;

/// <summary>
/// Polarity of a platform: WallCheck lets the player and enemies pass through it while the game's
/// polarity doesn't match (NONE always blocks).
/// </summary>
public class GroundController : MonoBehaviour
{
    public enum GROUND_TYPE
    {
        NONE,
        POSITIVE,
        NEGATIVE
    }

    [Header("Setup")]
    public GROUND_TYPE enum_type;

    /// <summary>
    /// The solid collider whose collision is switched, not the tagged trigger that WallCheck meets.
    /// </summary>
    public Collider collider_realCollider;
}
