using UnityEngine;

public class PlayerCollider : GameplayCollider
{
    public Player player_myPlayer;

    /// <summary>
    /// A hit is only dealt by a collider with a type other than BODY, against a collider of type
    /// BODY that belongs to a different master. Colliders without a master are ignored.
    /// </summary>
    public override void OnTriggerEnter(Collider collider)
    {
        GameplayCollider gameplayCollider = collider.GetComponent<GameplayCollider>();
        if (enum_type == COLLIDER_TYPE.BODY)
            return;
        if (gameplayCollider == null)
            return;
        if (gameplayCollider.go_master == null)
            return;
        if (gameplayCollider.go_master == go_master)
            return;
        if (gameplayCollider.enum_type != COLLIDER_TYPE.BODY)
            return;

        if (gameplayCollider.CheckValidHit(this))
        {
            // The hit is confirmed to this side before the other side receives it.
            CONFIRM_HIT.Invoke(gameplayCollider.go_master);
            gameplayCollider.ReceiveHit(go_master);
        }
    }

    /// <summary>
    /// The other side is always accepted when either collider is null or when it is an enemy. Two
    /// non-enemy colliders never hit each other, and normal resistance also rejects HIT_NORMAL.
    /// </summary>
    public override bool CheckValidHit(GameplayCollider otherCollider)
    {
        bool b_valid = true;
        if (player_myPlayer == null || otherCollider == null)
            return b_valid;

        if (otherCollider.b_isEnemy)
            return b_valid;
        if (!otherCollider.b_isEnemy && !this.b_isEnemy)
            b_valid = false;
        if (this.b_normalResistence && otherCollider.enum_type == GameplayCollider.COLLIDER_TYPE.HIT_NORMAL)
            b_valid = false;

        return b_valid;
    }
}
