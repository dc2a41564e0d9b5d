/*
 * Handles contacts between gameplay colliders for an enemy. A non-body collider that touches the
 * body collider of another master asks that body whether the hit counts. If it does, it raises its
 * own CONFIRM_HIT and tells the body it was hit. CheckValidHit is the body-side judgement, used
 * when this collider is the one being struck.
 */
using UnityEngine;

public class EnemyCollider : GameplayCollider
{
    public Enemy enemy_myEnemy;

    /// <summary>
    /// Only hit colliders deal hits, and only to BODY colliders of another master.
    /// </summary>
    public override void OnTriggerEnter(Collider collider)
    {
        GameplayCollider refCollider = collider.GetComponent<GameplayCollider>();

        if (enum_type == COLLIDER_TYPE.BODY)
        {
            return;
        }

        if (refCollider == null)
        {
            return;
        }

        if (refCollider.go_master == null)
        {
            return;
        }

        if (refCollider.go_master == go_master)
        {
            return;
        }

        if (refCollider.enum_type != COLLIDER_TYPE.BODY)
        {
            return;
        }

        if (refCollider.CheckValidHit(this))
        {
            CONFIRM_HIT(refCollider.go_master);
            refCollider.ReceiveHit(go_master);
        }
    }

    /// <summary>
    /// Starts at true and any failing rule turns it false: both sides enemy or both not, normal
    /// resistance against a HIT_NORMAL striker, or this enemy's type opposite to the game's current
    /// polarity. A missing enemy or collider skips every rule and allows the hit.
    /// </summary>
    public override bool CheckValidHit(GameplayCollider otherCollider)
    {
        bool returnStatement = true;

        if(enemy_myEnemy == null || otherCollider == null)
        {
            return returnStatement;
        }

        if ((otherCollider.b_isEnemy && b_isEnemy) || (!otherCollider.b_isEnemy && !b_isEnemy))
        {
            returnStatement = false;
        }

        if (b_normalResistence && otherCollider.enum_type == COLLIDER_TYPE.HIT_NORMAL)
        {
            returnStatement = false;
        }

        if((GameController.IsPositive() && enemy_myEnemy.GetEnemyType() == Enemy.ENEMY_TYPE.NEGATIVE) ||
            (!GameController.IsPositive() && enemy_myEnemy.GetEnemyType() == Enemy.ENEMY_TYPE.POSITIVE))
        {
            returnStatement = false;
        }

        return returnStatement;
    }
}
