/*
 * Handles trigger contacts for a bullet's colliders. Colliders of type BODY ignore contacts, and
 * the others confirm hits. A plain object on layer_genericHit confirms a hit directly. Another
 * GameplayCollider's BODY with a different, non-null master confirms the hit and is told of it, if
 * that collider's CheckValidHit accepts this one.
 */
using UnityEngine;

public class BulletCollider : GameplayCollider
{
    public LayerMask layer_genericHit;
    public Bullet bullet_myBullet;

    public override void OnTriggerEnter(Collider collider)
    {
        GameplayCollider col = collider.GetComponent<GameplayCollider>();
        if (this.enum_type == COLLIDER_TYPE.BODY)
        {
            return;
        }

        if (col == null)
        {
            if (StaticMethods.CheckGameObjectLayer(collider.gameObject, this.layer_genericHit))
            {
                this.CONFIRM_HIT(collider.gameObject);
            }
        }
        else
        {
            if (col.go_master == null)
            {
                return;
            }

            // Skips colliders that share this bullet's master, so a bullet never hits its own
            // shooter.
            if (col.go_master == this.go_master)
            {
                return;
            }

            if (col.enum_type == COLLIDER_TYPE.BODY)
            {
                if (col.CheckValidHit(this))
                {
                    this.CONFIRM_HIT(col.go_master);
                    col.ReceiveHit(this.go_master);
                }
            }
        }
    }

    public override bool CheckValidHit(GameplayCollider otherCollider)
    {
        bool b_result = true;

        // With no bullet or no other collider, the hit counts as valid.
        if (this.bullet_myBullet == null || otherCollider == null)
        {
            return b_result;
        }

        // Rejects contacts where both sides are enemies or both are not.
        if ((otherCollider.b_isEnemy && this.b_isEnemy) || (!otherCollider.b_isEnemy && !this.b_isEnemy))
        {
            b_result = false;
        }

        if (this.b_normalResistence && otherCollider.enum_type == COLLIDER_TYPE.HIT_NORMAL)
        {
            b_result = false;
        }

        return b_result;
    }
}
