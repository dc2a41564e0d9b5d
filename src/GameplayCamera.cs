/*
 * Moves the gameplay camera after each frame's movement. It eases toward the player plus an offset
 * and ignores tiny gaps. It then clamps its position so that the visible rectangle, measured
 * between two screen anchors, stays inside the lower-left and upper-right limit objects. The final
 * position is copied to an optional mirror object. The movement actually made is passed to every
 * parallax element, and their limits are checked afterwards. TeleportingToPlayer applies the same
 * clamp without easing, and Start links the parallax elements to their target and shows one themed
 * background.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameplayCamera : MonoBehaviour
{
    // -----------------------------------------------------

    [Header ("Setup")]

	public Player player_target;

    /// <summary>
    /// This object is placed at the camera's exact final position each LateUpdate and after no
    /// other step.
    /// </summary>
    public GameObject go_mirrorObject;

	public Vector3 v3_displacement;

	/// <summary>
	/// This is multiplied by deltaTime to give the Lerp factor. For example, 5 at 60 fps closes
	/// about 8% of the remaining gap per frame, and Lerp caps the factor at 1.
	/// </summary>
	public float f_speed; 

    // minimum margin to react

    public float f_ignoreMargin;

    // ambient limits

    public GameObject go_lowerLeftLimit;

    /// <summary>
    /// Together with go_lowerLeftLimit, this marks the world rectangle the camera view must stay
    /// inside; GameController also uses the lower limit's y as the fall line.
    /// </summary>
    public GameObject go_upperRighLimit;

    /// <summary>
    /// The world distance between these two anchors is taken as the view size each frame.
    /// </summary>
    public tk2dCameraAnchor anchor_lowerLeft;

    public tk2dCameraAnchor anchor_upperRight;

    // -----------------------------------------------------

    public enum THEME
    {
        FOREST         = 0,
        BAMBU          = 1,
        MOUNTAIN       = 2        
    };

    [Header ("Parallax")]

    public THEME enum_theme;

    public GameObject go_forest;

    public GameObject go_bambu;

    public GameObject go_mountain;

    public List<ParallaxElement> list_parallax = new List<ParallaxElement>();

    public GameObject go_parallaxTarget;

    // -----------------------------------------------------

    // -----------------------------------------------------

    void Start () {

        // config start parallax

        for (int i = 0; i<list_parallax.Count; i++)
        {
            if (list_parallax[i]==null)
            {
                continue;
            }

            // Every parallax element is given the same target object for its limit checks.
            list_parallax[i].go_targetLimit = go_parallaxTarget;
        }
            
        // basic protection

        if (player_target == null)
		{
			player_target = FindObjectOfType<Player> ();
		}

        // theme controller

        switch (enum_theme)
        {
            // Exactly one background is enabled for each theme, so all three objects must be
            // assigned.
            case THEME.FOREST:
                
                go_forest.SetActive(true);
                go_bambu.SetActive(false);
                go_mountain.SetActive(false);

                break;

            case THEME.BAMBU:

                go_forest.SetActive(false);
                go_bambu.SetActive(true);
                go_mountain.SetActive(false);

                break;

            case THEME.MOUNTAIN:
                
                go_forest.SetActive(false);
                go_bambu.SetActive(false);
                go_mountain.SetActive(true);

                break;
        }
	}
    
    /// <summary>
    /// Only x is compared, using strict bounds. The margins widen the range: with the anchors at 0
    /// and 20 and a left margin of 2, the check accepts x &gt; -2 and x &lt; 20.
    /// </summary>
    public bool CheckObjecInside (Vector2 posi, float leftMargin = 0f, float rightMargin = 0f)
    {
        bool b_return = false;

        // check left and right

        if (posi.x > anchor_lowerLeft.transform.position.x - leftMargin && posi.x < anchor_upperRight.transform.position.x + rightMargin)
        {
            b_return = true;
        }

        return b_return;
    }

    // -----------------------------------------------------
    // -----------------------------------------------------
    void LateUpdate () {

        // protection

        if (player_target == null)
        {
            return;
        }


		// declare

		Vector3 currentPosition = this.transform.position;
		Vector3 targetPosition = player_target.GetPosition();

		// mantain z

		targetPosition.z = currentPosition.z;

        // Vector2.Lerp drops z, which is restored before the position is applied.
        Vector3 nextPosition = Vector2.Lerp (currentPosition, targetPosition + v3_displacement, f_speed * Time.deltaTime);

        // ignore miniscule differences

        if ((currentPosition-(targetPosition + v3_displacement)).magnitude < f_ignoreMargin)
        {
            // When the camera is already within f_ignoreMargin of its goal it holds still, which
            // avoids jitter from tiny moves.
            nextPosition = this.transform.position;
        }

        // get anchors chances

        if (anchor_lowerLeft!=null && anchor_upperRight!=null && go_lowerLeftLimit!=null && go_upperRighLimit!=null)
        {
            // camera size

            Vector2 v2_camSize = new Vector2 (anchor_upperRight.transform.position.x - anchor_lowerLeft.transform.position.x, anchor_upperRight.transform.position.y - anchor_lowerLeft.transform.position.y);

            // Half the view size converts between the camera centre and the view's edges.
            Vector2 v2_currentSize = v2_camSize;

            v2_currentSize.x /= 2;
            v2_currentSize.y /= 2;

            // cam limit

            Vector2 v2_lowerLeftLimit = go_lowerLeftLimit.transform.position;

            Vector2 v2_upperRightLimit = go_upperRighLimit.transform.position;
           

            // If the limits are narrower than the view, the view is aligned to the left limit
            // instead of being centred.
            if ((v2_upperRightLimit.x - v2_lowerLeftLimit.x) < v2_camSize.x)
            {
                nextPosition.x = v2_lowerLeftLimit.x + v2_currentSize.x;  
            }
            else if (nextPosition.x - v2_currentSize.x < v2_lowerLeftLimit.x)
            {
                // Example: with a view width of 20 (half 10), limits from 0 to 100 and a next x of
                // 5, the left edge would be -5, so x becomes 10.
                nextPosition.x = v2_lowerLeftLimit.x + v2_currentSize.x;
            }
            else if (nextPosition.x + v2_currentSize.x > v2_upperRightLimit.x)
            {
                nextPosition.x = v2_upperRightLimit.x - v2_currentSize.x;
            }

             // The vertical axis follows the same three cases, aligning to the lower limit when
             // the area is shorter than the view.
             if ((v2_upperRightLimit.y - v2_lowerLeftLimit.y) < v2_camSize.y)
            {
                nextPosition.y = v2_lowerLeftLimit.y + v2_currentSize.y;  
            }
            else if (nextPosition.y - v2_currentSize.y < v2_lowerLeftLimit.y)
            {
                nextPosition.y = v2_lowerLeftLimit.y + v2_currentSize.y;
            }
            else if (nextPosition.y + v2_currentSize.y > v2_upperRightLimit.y)
            {
                nextPosition.y = v2_upperRightLimit.y - v2_currentSize.y;
            }
        }

        // remount z

        nextPosition.z = currentPosition.z;

        // make transformation

		this.transform.position = nextPosition;

        // mirror object mount

        if (go_mirrorObject!=null)
        {
            go_mirrorObject.transform.position = nextPosition;
        }

        // parallax update

        Vector3 v3_parallaxDelta = nextPosition - currentPosition;
        // The delta is taken after clamping, so parallax layers stop moving whenever the camera is
        // held at a limit.
        v3_parallaxDelta.z = 0f;

        // update

        for (int i = 0; i<list_parallax.Count; i++)
        {
            if (list_parallax[i]==null)
            {
                continue;
            }

            list_parallax[i].UpdatePosition(v3_parallaxDelta);
        }

        // update limits

        for (int i = 0; i<list_parallax.Count; i++)
        {
            if (list_parallax[i]==null)
            {
                continue;
            }

            // Limits are checked in a second pass, only after every layer has moved this frame.
            list_parallax[i].CheckLimits ();
        }
    }

    /// <summary>
    /// This places the camera on the player in a single step, with the same limit clamp as
    /// LateUpdate but no easing or dead zone. Parallax layers and the mirror object are not moved
    /// here.
    /// </summary>
    public void TeleportingToPlayer ()
    {
        // protection

        if (player_target == null)
        {
            return;
        }

        // declare

        Vector3 playerPosi = player_target.GetPosition();

        // mantain z

        playerPosi.z = this.transform.position.z;

        // generic test

        Vector3 finalPosition = playerPosi;

        // get anchors chances

        if (anchor_lowerLeft!=null && anchor_upperRight!=null && go_lowerLeftLimit!=null && go_upperRighLimit!=null)
        {
            // camera size

            Vector2 v2_camSize = new Vector2 (anchor_upperRight.transform.position.x - anchor_lowerLeft.transform.position.x, anchor_upperRight.transform.position.y - anchor_lowerLeft.transform.position.y);

            Vector2 v2_currentSize = v2_camSize;

            v2_currentSize.x /= 2;
            v2_currentSize.y /= 2;

            // cam limit

            Vector2 v2_lowerLeftLimit = go_lowerLeftLimit.transform.position;

            Vector2 v2_upperRightLimit = go_upperRighLimit.transform.position;


            // These are the same narrow-area and edge cases as in LateUpdate, applied to the
            // player's own position.
            if ((v2_upperRightLimit.x - v2_lowerLeftLimit.x) < v2_camSize.x)
            {
                finalPosition.x = v2_lowerLeftLimit.x + v2_currentSize.x;  
            }
            else if (finalPosition.x - v2_currentSize.x < v2_lowerLeftLimit.x)
            {
                finalPosition.x = v2_lowerLeftLimit.x + v2_currentSize.x;
            }
            else if (finalPosition.x + v2_currentSize.x > v2_upperRightLimit.x)
            {
                finalPosition.x = v2_upperRightLimit.x - v2_currentSize.x;
            }

            if ((v2_upperRightLimit.y - v2_lowerLeftLimit.y) < v2_camSize.y)
            {
                finalPosition.y = v2_lowerLeftLimit.y + v2_currentSize.y;  
            }
            else if (finalPosition.y - v2_currentSize.y < v2_lowerLeftLimit.y)
            {
                finalPosition.y = v2_lowerLeftLimit.y + v2_currentSize.y;
            }
            else if (finalPosition.y + v2_currentSize.y > v2_upperRightLimit.y)
            {
                finalPosition.y = v2_upperRightLimit.y - v2_currentSize.y;
            }
        }

        finalPosition.z = this.transform.position.z;

        this.transform.position = finalPosition;
    }
}
