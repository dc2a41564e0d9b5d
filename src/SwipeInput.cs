using UnityEngine;

/// <summary>
/// Swipe control: one finger is followed. A swipe picks one action (up: jump, down: stomp,
/// sideways: dash, up and sideways: dragon punch) that is held, with the side the swipe leans to,
/// until the finger lifts; a finger held still runs toward its half of the screen; a quick tap
/// attacks.
/// </summary>
public class SwipeInput : BaseInput
{
    private enum SWIPE_ACTION
    {
        NONE,
        JUMP,
        STOMP,
        DASH,
        DRAGON_PUNCH
    }

    /// <summary>
    /// Distance, in screen pixels, a finger must move from where it went down to count as a swipe.
    /// </summary>
    [Header("Swipe Setup")]
    public float f_minFactorToAction = 20f;
    /// <summary>
    /// A finger down at least this long without a swipe runs; lifted sooner, it is a tap.
    /// </summary>
    public float f_tapTime = 0.2f;

    private Touch touch_currentTouch = new Touch();
    private bool b_touchDown;
    private Vector2 v2_originTouchPosition;
    private float f_touchTime;
    private SWIPE_ACTION enum_action;
    private float f_swipeSide;

    // -----------------------------------------------------

    void Start()
    {
        // -1 marks "no finger tracked", as in LevelSelectController.
        touch_currentTouch.fingerId = -1;
    }

    public override void CustomUpdate()
    {
        // reset generic inputs

        GenericInput.LeftHolding = false;
        GenericInput.RightHolding = false;
        GenericInput.UpHolding = false;
        GenericInput.DownHolding = false;
        GenericInput.JumpHolding = false;
        GenericInput.AttackHolding = false;
        GenericInput.DragonPunchHolding = false;
        GenericInput.StompHolding = false;
        GenericInput.DashHolding = false;

        UpdateTouch();
    }

    /// <summary>
    /// Follows one finger across frames as LevelSelectController does, and holds the inputs of its
    /// touch for this frame.
    /// </summary>
    private void UpdateTouch()
    {
        if (Input.touchCount == 0)
        {
            touch_currentTouch.fingerId = -1;
            b_touchDown = false;
            return;
        }

        int i_lastFingerId = touch_currentTouch.fingerId;

        if (touch_currentTouch.fingerId != -1)
        {
            bool b_found = false;
            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (Input.touches[i].fingerId == touch_currentTouch.fingerId)
                {
                    touch_currentTouch = Input.touches[i];
                    b_found = true;
                    break;
                }
            }
            if (b_found == false)
            {
                touch_currentTouch = Input.touches[0];
            }
        }
        else
        {
            touch_currentTouch = Input.touches[0];
        }

        // A finger that goes down, or another finger followed after the last one lifted, starts a
        // touch.
        if (touch_currentTouch.phase == TouchPhase.Began || touch_currentTouch.fingerId != i_lastFingerId)
        {
            v2_originTouchPosition = touch_currentTouch.position;
            f_touchTime = 0f;
            enum_action = SWIPE_ACTION.NONE;
            b_touchDown = true;
        }

        // A touch that already ended can stay listed; it holds nothing more.
        if (b_touchDown == false)
        {
            return;
        }

        f_touchTime += Time.deltaTime;

        // Only the first swipe of a touch counts; it is also read on the lifting frame, so a quick
        // flick still acts.
        bool b_newSwipe = false;
        if (enum_action == SWIPE_ACTION.NONE)
        {
            enum_action = GetSwipeAction();
            b_newSwipe = enum_action != SWIPE_ACTION.NONE;
        }

        // The side a swipe leans to is held with its action, as a side key with a button. On the
        // frame the swipe is seen only the side is held, so the ninja turns before the move starts,
        // as with the side key held first; a flick lifted on that frame acts at once.
        if (enum_action != SWIPE_ACTION.NONE)
        {
            GenericInput.LeftHolding = f_swipeSide < 0f;
            GenericInput.RightHolding = f_swipeSide > 0f;

            if (b_newSwipe && f_swipeSide != 0f && touch_currentTouch.phase != TouchPhase.Ended)
            {
                return;
            }
        }

        switch (enum_action)
        {
            case SWIPE_ACTION.JUMP:
                GenericInput.JumpHolding = true;
                GenericInput.UpHolding = true;
            break;

            case SWIPE_ACTION.STOMP:
                GenericInput.StompHolding = true;
                GenericInput.DownHolding = true;
            break;

            case SWIPE_ACTION.DASH:
                GenericInput.DashHolding = true;
            break;

            case SWIPE_ACTION.DRAGON_PUNCH:
                GenericInput.DragonPunchHolding = true;
            break;

            case SWIPE_ACTION.NONE:
                // held without a swipe: run toward the finger's half of the screen
                if (f_touchTime >= f_tapTime)
                {
                    if (touch_currentTouch.position.x < Screen.width / 2)
                    {
                        GenericInput.LeftHolding = true;
                    }
                    else
                    {
                        GenericInput.RightHolding = true;
                    }
                }
            break;
        }

        if (touch_currentTouch.phase == TouchPhase.Ended)
        {
            // A short touch without a swipe is a tap: attack for this one frame.
            if (enum_action == SWIPE_ACTION.NONE && f_touchTime < f_tapTime)
            {
                GenericInput.AttackHolding = true;
            }

            b_touchDown = false;
        }
    }

    /// <summary>
    /// NONE until the finger is farther than f_minFactorToAction from its origin; then the
    /// direction of the move picks the action.
    /// </summary>
    private SWIPE_ACTION GetSwipeAction()
    {
        Vector2 v2_difference = touch_currentTouch.position - v2_originTouchPosition;
        f_swipeSide = v2_difference.x;

        if (v2_difference.magnitude <= f_minFactorToAction)
        {
            return SWIPE_ACTION.NONE;
        }

        v2_difference.Normalize();

        if (v2_difference.y >= 0.5f)
        {
            // Within about 30° of straight up it is a jump, otherwise an up and sideways uppercut.
            if (Mathf.Abs(v2_difference.x) < 0.5f)
            {
                return SWIPE_ACTION.JUMP;
            }
            return SWIPE_ACTION.DRAGON_PUNCH;
        }

        if (v2_difference.y <= -0.5f)
        {
            return SWIPE_ACTION.STOMP;
        }

        return SWIPE_ACTION.DASH;
    }
}
