using UnityEngine;

//This class serves as base for any kind of object that is not collision related, but movement related.
public class DynamicObject : MonoBehaviour {

    //Velocity and movement
    private Vector2 v2_currentVelocity;
    public float f_weight = 1.0f;

    //Orientation
    bool b_right = true;

    //Ground variables
    private bool b_isGrounded;
    /*
    An object that have collider is usually touch the ground or leave it, despite this variables return only that the object is touch
    the ground or not and for that reason this variable help controlling this logic separatly
    */
    private bool b_touchedInGround;

    /*
    Set that the object touch the ground on the frame that begin to colliding with it
    This variable help why we can't ensure in just one frame if the object leave the ground or not
    B_leaveTheGround is set true only in the frame that the object leave the ground
    */
    private bool b_leaveTheGround;

    //The inAir is when the object not is grounded
    private bool b_inAir;


    public Vector2 GetCurrentVelocity() {
        return this.v2_currentVelocity;
    }

    /// <summary>
    /// Only x and y are kept; the z of a Vector3 is dropped.
    /// </summary>
    public void SetCurrentVelocity(Vector3 velocity) {
        this.SetCurrentXVelocity(velocity.x);
        this.SetCurrentYVelocity(velocity.y);
    }

    public void SetCurrentVelocity(Vector2 velocity) {
        this.v2_currentVelocity = velocity;
    }

    public void SetCurrentVelocity(float x, float y) {
        this.v2_currentVelocity.x = x;
        this.v2_currentVelocity.y = y;
    }

    public void SetCurrentXVelocity(float x) {
        this.v2_currentVelocity.x = x;
    }

    public void SetCurrentYVelocity(float y) {
        this.v2_currentVelocity.y = y;
    }

    public void SetTransformPosition(Vector2 position) {
        // Assigning a Vector2 sets z to 0.
        this.transform.position = position;
    }

    public Vector2 GetPosition() {
        return this.transform.position;
    }

    public bool InAir {
        get { return this.b_inAir;  }
        protected set { b_inAir = value; }
    }

    /// <summary>
    /// Setting this marks the edge of the change: false to true sets TouchedInGround, true to false
    /// sets LeaveTheGround; setting the same value twice sets neither.
    /// </summary>
    public bool IsGrounded { 
        get { return b_isGrounded; } 
        protected set {
            // The flag is compared before b_isGrounded is written, so the order of these lines
            // matters.
            if (value && !this.IsGrounded)
                this.TouchedInGround = true;

            else if (!value && this.IsGrounded)
                this.LeaveTheGround = true;

            b_isGrounded = value; 
        }
    }

    public bool TouchedInGround {
        get { return b_touchedInGround; }
        protected set { b_touchedInGround = value; }
    }

    public bool LeaveTheGround {
        get { return b_leaveTheGround; }
        protected set { b_leaveTheGround = value; }
    }

    public bool OrientationIsRight {
        get { return b_right; }
        protected set { b_right = value; }
    }

    /// <summary>
    /// This method force the transform orientation.
    /// </summary>
    /// <param name="isRight">true orientation right, false orientation left.</param>
    public void ForceOrientation(bool isRight) {
        // Only the flag changes; any turn of the transform is up to subclasses.
        OrientationIsRight = isRight;
    }

    /// <summary>
    /// This method return the time between frames.
    /// </summary>
    public float GetFrameTime() {
        return Time.deltaTime;
    }

    /// <summary>
    /// This virtual method represent the method that each dynamic object will handle the movement that it does
    /// All move in diferent way
    /// </summary>
    virtual protected void MovementProcessor() {
        
    }

}
