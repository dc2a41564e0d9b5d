/*
 * Makes an object's collider act as a hit trigger. Start adds a kinematic Rigidbody and marks the
 * assigned collider as a trigger so trigger contacts are reported without physics pushing the
 * object. ReceiveHit and ConfirmHit pass the other side's master object on to whoever subscribed
 * to RECEIVE_HIT or CONFIRM_HIT. OnTriggerEnter is empty here, and CheckValidHit accepts every
 * hit.
 */
using UnityEngine;

public class GameplayCollider : MonoBehaviour
{
    public enum COLLIDER_TYPE
    {
        BODY              = 0,
        HIT_NORMAL        = 1,
        HIT_OVERHEAD      = 2,
    }
    
    [Header ("Setup")]

    public COLLIDER_TYPE enum_type;

    public Collider collider_myCollider;

    // -----------------------------------------------------
 
    public System.Action<GameObject> RECEIVE_HIT;

    public System.Action<GameObject> CONFIRM_HIT;

    public GameObject go_master;

    public bool b_isEnemy;

    public bool b_normalResistence;

    // -----------------------------------------------------

    // regular start

    public void Start () 
    {
        // regular collider

        Rigidbody collider_rigidBody = this.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;

        // Kinematic, so physics never moves the object while trigger contacts are still detected.
        collider_rigidBody.isKinematic = true;

        if (collider_myCollider!=null)
        {
            collider_myCollider.isTrigger = true;
        }
    }

    // always testing

    public virtual void OnTriggerEnter (Collider collider) 
    {
        
    }

    // receve result chances

    public void ReceiveHit (GameObject master)
    {
        if (RECEIVE_HIT!=null)
        {
            // Raising the event does nothing if nobody has subscribed.
            RECEIVE_HIT(master);
        }
    }

    // chance from receving

    public void ConfirmHit (GameObject master)
    {
        if (CONFIRM_HIT!=null)
        {
            CONFIRM_HIT(master);
        }
    }

    // test regular valid

    public virtual bool CheckValidHit (GameplayCollider otherCollider)
    {
        // The base version accepts every hit.
        return true;
    }
}
