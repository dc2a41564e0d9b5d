/*
 * Shows one tutorial step at a time. ShowTutorial hides every panel, then activates the step's
 * main object and, for steps that have one, a swipe or button hint chosen by swpOn. Each call
 * hides the skip button and restarts a 0.5 s delay that Update counts down before showing it
 * again. CloseTutorial hides everything and resets the step to NONE, which GetCurrentTutorialStep
 * then reports.
 */
using UnityEngine;

public class TutorialContent : MonoBehaviour
{
    public enum TUTORIAL_STEP
    {
        JUMP,
        ATTACKS,
        SHAKE,
        SHAKE_KILL,
        STOMP,
        NONE
    }

    [Header("Skip Button")]
    public GameObject go_skip;

    [Header("MAIN")]
    public GameObject go_jump;
    public GameObject go_attacks;
    public GameObject go_shake;
    public GameObject go_shakeKill;
    public GameObject go_stomp;

    [Header("BTN")]
    public GameObject go_jumpBtn;
    public GameObject go_attacksBtn;
    public GameObject go_stompBtn;

    [Header("SWIPE")]
    public GameObject go_jumpSwp;
    public GameObject go_attacksSwp;
    public GameObject go_stompSwp;

    /// <summary>
    /// Seconds left before the skip button appears; 0 means no countdown is running.
    /// </summary>
    private float f_currentTimeToShowSkipButton;
    private float f_timeToShowSkipButton = 0.5f;

    // Local variables
    private TUTORIAL_STEP enum_currentDisplayedStep = TUTORIAL_STEP.NONE;

    public void Update()
    {
        // Counts only while positive, so once it reaches 0 the skip button is shown once and then
        // left alone. Example: 0.5 s at 60 frames a second takes about 30 frames.
        if(f_currentTimeToShowSkipButton > 0)
        {
            f_currentTimeToShowSkipButton -= Time.deltaTime;
            if(f_currentTimeToShowSkipButton <= 0)
            {
                f_currentTimeToShowSkipButton = 0;
                go_skip.SetActive(true);
            }
        }
    }

    public void ShowTutorial(TUTORIAL_STEP step, bool swpOn)
    {
        HideAllNinja();
        HideAllButtons();
        HideAllSwipe();
        // Restarting the delay on every call keeps skip hidden for half a second on each new step.
        f_currentTimeToShowSkipButton = f_timeToShowSkipButton;
        go_skip.SetActive(false);

        enum_currentDisplayedStep = step;

        // SHAKE and SHAKE_KILL have no control-specific hint, and NONE activates nothing but still
        // restarts the skip delay.
        switch (step)
        {
            case TUTORIAL_STEP.JUMP:
                go_jump.gameObject.SetActive(true);
                if(swpOn)
                {
                    go_jumpSwp.gameObject.SetActive(true);
                }
                else
                {
                    go_jumpBtn.gameObject.SetActive(true);
                }
                break;
            case TUTORIAL_STEP.ATTACKS:
                go_attacks.gameObject.SetActive(true);
                if (swpOn)
                {
                    go_attacksSwp.gameObject.SetActive(true);
                }
                else
                {
                    go_attacksBtn.gameObject.SetActive(true);
                }
                break;
            case TUTORIAL_STEP.SHAKE:
                go_shake.gameObject.SetActive(true);
                break;
            case TUTORIAL_STEP.SHAKE_KILL:
                go_shakeKill.gameObject.SetActive(true);
                break;
            case TUTORIAL_STEP.STOMP:
                go_stomp.gameObject.SetActive(true);
                if (swpOn)
                {
                    go_stompSwp.gameObject.SetActive(true);
                }
                else
                {
                    go_stompBtn.gameObject.SetActive(true);
                }
                break;
        }
    }

    public void CloseTutorial()
    {
        // Skip is hidden and its timer stopped, so it cannot show again after closing.
        enum_currentDisplayedStep = TUTORIAL_STEP.NONE;
        f_currentTimeToShowSkipButton = 0;
        HideAllNinja();
        HideAllButtons();
        HideAllSwipe();
        go_skip.SetActive(false);
    }

    public void HideAllButtons()
    {
        go_jumpBtn.SetActive(false);
        go_attacksBtn.SetActive(false);
        go_stompBtn.SetActive(false);
    }

    public void HideAllSwipe()
    {
        go_jumpSwp.SetActive(false);
        go_attacksSwp.SetActive(false);
        go_stompSwp.SetActive(false);
    }

    public void HideAllNinja()
    {
        go_jump.SetActive(false);
        go_attacks.SetActive(false);
        go_shake.SetActive(false);
        go_shakeKill.SetActive(false);
        go_stomp.SetActive(false);
    }

    public TUTORIAL_STEP GetCurrentTutorialStep()
    {
        return enum_currentDisplayedStep;
    }
}
