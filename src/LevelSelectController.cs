/*
 * Runs the level-select screen as a row of pages, each a camera target with its own title, which
 * the player moves through with the next and previous buttons or a horizontal swipe. Start opens
 * on the page for the last played level, snaps the camera there and fades in. Only after that fade
 * does b_authorizeGlobalTransition allow input. Next, Previous and PreviousSwipe shift
 * i_currentIndex and start LevelTransition, which slides the camera along x and moves the parallax
 * layers by the same per-frame step. GoToPlay and GoToTitle fade the screen and load another scene
 * asynchronously, while b_inTransition, b_selectedLevel and b_goToLevel block the other actions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectController : MonoBehaviour
{
    [Header("Setup")]
    public List<ParallaxElement> list_parallax = new List<ParallaxElement>();
    public List<GameObject> list_cameraTargets = new List<GameObject>();
    public List<GameObject> list_titles = new List<GameObject>();
    public tk2dSprite spr_fade;

    public GameObject go_next;
    public GameObject go_previous;
    /// <summary>
    /// Minimum length, in screen pixels, that a drag must exceed before Update treats it as a
    /// swipe.
    /// </summary>
    public float f_minFactorToAction = 6f;

    [Header("Transition")]
    public float f_speed;
    public GameObject go_camera;
    private int i_currentIndex;
    private int i_maxIndex;
    private bool b_inTransition;
    private bool b_selectedLevel;

    /// <summary>
    /// Start and end points of the tracked drag, written by UpdateTouch or UpdateMouse and read by
    /// Update.
    /// </summary>
    private Vector2 v2_originTouchPosition;
    private Vector2 v2_finalTouchPosition;
    private bool b_touchStart;
    private bool b_touchFinish;
    private Vector3 v3_lastMousePosition;

    private bool b_goToLevel;
    /// <summary>
    /// The touch being followed; fingerId -1 means none, and UpdateTouch uses the id to keep the
    /// same finger across frames.
    /// </summary>
    private Touch touch_currentTouch = new Touch();

    /// <summary>
    /// False until the opening fade ends; every input path returns while it is false.
    /// </summary>
    private bool b_authorizeGlobalTransition;

    void Start ()
    {
        touch_currentTouch.fingerId = -1;

        // Play bgm
        if (GlobalInfo.S_b_lastSceneIsTitleOrLevelSelect == false && SoundController.Instance != null)
        {
            SoundController.Instance.PlayBgm(SoundController.BGM.TITLE);
        }
        GlobalInfo.S_b_lastSceneIsTitleOrLevelSelect = true;

        // list_titles is indexed by the same page index, so it needs at least as many entries as
        // list_cameraTargets.
        i_maxIndex = list_cameraTargets.Count - 1;
        ClearAllTitles();

        // Maps the last played level to a starting page: 0 or below opens page 0, 1 to 12 page 1,
        // 13 to 24 page 2, and anything higher page 3. For example, level 15 opens page 2 with
        // both arrows shown. Page 3 needs at least four camera targets and four titles.
        int lastLevelPlayed = (int)Save.GetLastPlayedLevel();
        if (lastLevelPlayed <= 0)
        {
            i_currentIndex = 0;
            go_next.gameObject.SetActive(true);
            go_previous.gameObject.SetActive(false);
        }
        else if (lastLevelPlayed <= 12)
        {
            i_currentIndex = 1;
            go_next.gameObject.SetActive(true);
            go_previous.gameObject.SetActive(true);
        }
        else if (lastLevelPlayed <= 24)
        {
            i_currentIndex = 2;
            go_next.gameObject.SetActive(true);
            go_previous.gameObject.SetActive(true);
        }
        else
        {
            i_currentIndex = 3;
            go_next.gameObject.SetActive(false);
            go_previous.gameObject.SetActive(true);
        }

        // Snaps the camera to the page target on x and y but keeps the camera's own z, which
        // LevelTransition also preserves.
        float f_zPosition = go_camera.transform.position.z;
        go_camera.transform.position = new Vector3(list_cameraTargets[i_currentIndex].transform.position.x, list_cameraTargets[i_currentIndex].transform.position.y, f_zPosition);
        list_titles[i_currentIndex].SetActive(true);

        StartLevelSelect();
    }
	
	void Update ()
    {
        // While any lock is on, the touch state is cleared, so a drag begun during a fade or a
        // slide cannot fire once the lock lifts.
        if(b_inTransition || b_selectedLevel || b_authorizeGlobalTransition == false || b_goToLevel)
        {
            b_touchStart = false;
            b_touchFinish = false;
            return;
        }

        // b_touchFinish is true only in the frame where UpdateTouch sees the tracked touch end
        // after a Began.
        b_touchFinish = false;
        UpdateTouch();
        if(b_touchFinish)
        {
            Vector2 v2_difference = v2_finalTouchPosition - v2_originTouchPosition;
            if (v2_difference.magnitude > f_minFactorToAction)
            {
                // After normalizing, y is the sine of the swipe angle, so the abs(y) < 0.5 test
                // accepts swipes within 30 degrees of horizontal. Example: a drag from (100,200)
                // to (300,230) gives (200,30), with length about 202. That normalizes to about
                // (0.99,0.15), so it counts as a rightward swipe.
                v2_difference.Normalize();

                // Switch to right or left
                if (v2_difference.x > 0 && v2_difference.y > -0.5f && v2_difference.y < 0.5f)
                {
                    // A rightward drag goes to the previous page and a leftward drag to the next,
                    // as if dragging the row of pages.
                    PreviousSwipe();
                }
                else if (v2_difference.x < 0 && v2_difference.y > -0.5f && v2_difference.y < 0.5f)
                {
                    Next();
                }
            }
        }
	}

    private void ClearAllTitles()
    {
        for (int i = 0; i < list_titles.Count; ++i)
        {
            list_titles[i].SetActive(false);
        }
    }

    public void StartLevelSelect()
    {
        // If a fade is already running, the coroutine is not started and
        // b_authorizeGlobalTransition stays false, so the screen takes no input.
        if (StaticMethods.InFade())
        {
            return;
        }

        StartCoroutine(StartLevelSelectCoroutine());
    }

    IEnumerator StartLevelSelectCoroutine()
    {
        yield return StartCoroutine(StaticMethods.QuickFadeOutScreen(spr_fade, 0.6f, 1, 0));
        b_authorizeGlobalTransition = true;
    }

    public void GoToTitle()
    {
        if (StaticMethods.InFade() || b_goToLevel || b_inTransition || b_selectedLevel || b_authorizeGlobalTransition == false)
        {
            return;
        }

        // Ends any coroutines this component is still running before the leave sequence starts.
        StopAllCoroutines();

        StartCoroutine(GoToTitleCoroutine());
    }

    IEnumerator GoToTitleCoroutine()
    {
        // Reuses b_goToLevel as a "leaving" lock that blocks Update, Next, both Previous methods
        // and GoToPlay.
        b_goToLevel = true;

        GlobalInfo.S_b_lastSceneIsTitleOrLevelSelect = true;

        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_fade, 0.6f, 0, 1));

        AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync("Main");
        yield return asyncLoadLevel;
    }

    public void GoToPlay(Level.LEVEL_ID levelId)
    {
        if (StaticMethods.InFade() || b_inTransition || b_selectedLevel || b_goToLevel || b_authorizeGlobalTransition == false)
        {
            return;
        }

        // StartCoroutine runs LoadNextLevel up to its first yield at once, so b_selectedLevel is
        // already set when this method returns.
        StopAllCoroutines();

        StartCoroutine(LoadNextLevel(levelId));

        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }

    IEnumerator LoadNextLevel(Level.LEVEL_ID levelId)
    {
        b_selectedLevel = true;

        // Play bgm
        if (SoundController.Instance != null)
        {
            SoundController.Instance.FadeOutBgm();
        }
        // False makes the next title or level-select visit start the title music again, since it
        // is faded out here.
        GlobalInfo.S_b_lastSceneIsTitleOrLevelSelect = false;

        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_fade, 0.6f, 0, 1));

        // The scene name is the enum member's name, so each LEVEL_ID needs a scene in the build
        // with exactly that name; for example, TUTORIAL_01 loads the scene TUTORIAL_01.
        AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync(levelId.ToString());
        yield return asyncLoadLevel;
    }

    public void Next()
    {
        if (b_inTransition || b_selectedLevel || b_goToLevel || b_authorizeGlobalTransition == false)
        {
            return;
        }

        // Keeps the old index so that LevelTransition can start from that page's camera target.
        int i_previous = i_currentIndex;
        i_currentIndex++;
        if (i_currentIndex > 0)
        {
            go_previous.gameObject.SetActive(true);
        }
        // Past the last page, the index is restored and nothing moves. Example with four pages
        // (max 3): from page 2 the index becomes 3, the next arrow hides and the camera slides
        // from 2 to 3; a second press then returns here.
        if (i_currentIndex > i_maxIndex)
        {
            i_currentIndex = i_maxIndex;
            return;
        }
        else if (i_currentIndex == i_maxIndex)
        {
            go_next.gameObject.SetActive(false);
        }
        ClearAllTitles();
        list_titles[i_currentIndex].SetActive(true);

        StopAllCoroutines();
        StartCoroutine(LevelTransition(i_previous, i_currentIndex));

        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }

    public void Previous()
    {
        if (b_inTransition || b_selectedLevel || b_goToLevel || b_authorizeGlobalTransition == false)
        {
            return;
        }

        // Mirror of Next: the index is clamped at 0, and reaching 0 hides the previous arrow.
        int i_previous = i_currentIndex;
        i_currentIndex--;
        if (i_currentIndex < i_maxIndex)
        {
            go_next.gameObject.SetActive(true);
        }
        if (i_currentIndex < 0)
        {
            i_currentIndex = 0;
            return;
        }
        else if (i_currentIndex == 0)
        {
            go_previous.gameObject.SetActive(false);
        }
        ClearAllTitles();
        list_titles[i_currentIndex].SetActive(true);

        StopAllCoroutines();
        StartCoroutine(LevelTransition(i_previous, i_currentIndex));

        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }


    /// <summary>
    /// Same steps as Previous; Update calls this one for a rightward swipe.
    /// </summary>
    public void PreviousSwipe()
    {
        if (b_inTransition || b_selectedLevel || b_goToLevel || b_authorizeGlobalTransition == false)
        {
            return;
        }

        int i_previous = i_currentIndex;
        i_currentIndex--;
        if (i_currentIndex < i_maxIndex)
        {
            go_next.gameObject.SetActive(true);
        }
        if (i_currentIndex < 0)
        {
            i_currentIndex = 0;
            return;
        }
        else if (i_currentIndex == 0)
        {
            go_previous.gameObject.SetActive(false);
        }
        ClearAllTitles();
        list_titles[i_currentIndex].SetActive(true);

        StopAllCoroutines();
        StartCoroutine(LevelTransition(i_previous, i_currentIndex));

        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }


    /// <summary>
    /// Moves the camera from the previous page target to the next one at f_speed along x, one step
    /// per frame, and stops once it sits exactly on the target.
    /// </summary>
    IEnumerator LevelTransition(int previous, int next)
    {
        b_inTransition = true;

        ////// CALCULATE SPEEDS AND DURATIONS
        float f_zPosition = go_camera.transform.position.z;
        go_camera.transform.position = new Vector3(list_cameraTargets[previous].transform.position.x, list_cameraTargets[previous].transform.position.y, f_zPosition);

        Vector3 v3_target = list_cameraTargets[next].transform.position;
        v3_target.z = f_zPosition;
        Vector3 v3_newPosition = go_camera.transform.position;
        v3_newPosition.z = f_zPosition;
        Vector3 v3_lastPosition = go_camera.transform.position;

        while (v3_newPosition != v3_target)
        {
            v3_lastPosition = go_camera.transform.position;

            // Direction comes from index order, not from positions: a higher index always moves
            // right, so targets need increasing x with index for the clamp below to be reached.
            if (next > previous)
            {
                v3_newPosition.x += f_speed * Time.deltaTime;
                if (v3_newPosition.x > v3_target.x)
                {
                    // An overshoot snaps to the whole target, y included. Only this snap makes
                    // v3_newPosition equal the target and ends the loop. Example: with f_speed 20
                    // and 0.02 s frames, the camera moves 0.4 units a frame.
                    v3_newPosition = v3_target;
                }
                v3_newPosition.z = f_zPosition;

                go_camera.transform.position = v3_newPosition;
            }
            else
            {
                v3_newPosition.x -= f_speed * Time.deltaTime;
                if (v3_newPosition.x < v3_target.x)
                {
                    v3_newPosition = v3_target;
                }
                v3_newPosition.z = f_zPosition;

                go_camera.transform.position = v3_newPosition;
            }

            // Parallax
            Vector3 v3_speed = v3_newPosition - v3_lastPosition;
            v3_speed.z = 0;
            foreach (ParallaxElement element in list_parallax)
            {
                if (element == null)
                {
                    continue;
                }
                element.UpdatePosition(v3_speed);
            }

            yield return null;
        }

        b_inTransition = false;
        yield return null;
    }

    private void UpdateTouch()
    {
        // With no touches the tracked finger is forgotten, so the next touch starts fresh.
        if (Input.touchCount == 0)
        {
            touch_currentTouch.fingerId = -1;
            return;
        }
        // Keeps following the same finger while it stays down; if that finger is gone, the first
        // current touch is taken instead.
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

        if (touch_currentTouch.phase == TouchPhase.Began)
        {
            v2_originTouchPosition = touch_currentTouch.position;
            b_touchStart = true;
        }
        else if (touch_currentTouch.phase == TouchPhase.Stationary)
        {
            // A resting finger moves the origin to where it rests, so only the drag after the last
            // pause is measured.
            v2_originTouchPosition = touch_currentTouch.position;
        }
        else if (touch_currentTouch.phase == TouchPhase.Ended)
        {
            v2_finalTouchPosition = touch_currentTouch.position;
            // Finish is raised only for a touch whose Began was seen, and the start flag is
            // cleared in both cases.
            if (b_touchStart)
            {
                b_touchFinish = true;
            }
            b_touchStart = false;
        }
    }

    /// <summary>
    /// Mouse version of UpdateTouch using button 0. A press sets the origin, a held frame with the
    /// pointer unmoved resets it, and release sets the end point.
    /// </summary>
    private void UpdateMouse()
    {
        /////////// MOUSE (Test only)
        // Test drag
        if (Input.GetMouseButtonDown(0))
        {
            v2_originTouchPosition = Input.mousePosition;
            v3_lastMousePosition = Input.mousePosition;
            b_touchStart = true;
        }
        else if (Input.GetMouseButton(0))
        {
            if (Input.mousePosition == v3_lastMousePosition)
            {
                v2_originTouchPosition = Input.mousePosition;
            }
            v3_lastMousePosition = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            v2_finalTouchPosition = Input.mousePosition;
            if (b_touchStart)
            {
                b_touchFinish = true;
            }
            b_touchStart = false;
        }
        ///////////
    }
}
