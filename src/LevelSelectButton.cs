/*
 * Sets up one level-select button from its level's saved record and passes presses on to the
 * scene's LevelSelectController. Start reads the save once. A locked level hides the button object
 * and shows the blocked sprite. An unlocked level shows a sprite for its rating and two digit
 * sprites for its number. GoToLevel then asks the controller to load the level, and the controller
 * applies its own input locks.
 */
using UnityEngine;

public class LevelSelectButton : MonoBehaviour
{
    [Header("Setup")]
    public Level.LEVEL_ID enum_levelID;
    public GameObject go_btn;

    [Header("Setup Level Sprite")]
    public tk2dSprite spr_levelSprite;
    public string str_blocked;
    public string str_unrating;
    public string str_c;
    public string str_b;
    public string str_a;
    public string str_s;

    [Header("Setup Level Number")]
    public tk2dSprite spr_number0;
    public tk2dSprite spr_number00;
    public string str_0;
    public string str_1;
    public string str_2;
    public string str_3;
    public string str_4;
    public string str_5;
    public string str_6;
    public string str_7;
    public string str_8;
    public string str_9;

    /// <summary>
    /// Found in Start; it stays null if the scene has no LevelSelectController, and then GoToLevel
    /// does nothing.
    /// </summary>
    private LevelSelectController controller_levels;
    /// <summary>
    /// Set to true only in Start, and only for an unlocked level; GoToLevel refuses while it is
    /// false.
    /// </summary>
    private bool b_unlocked;

    /// <summary>
    /// The save is read only here, so a change to this level's record while the scene is open is
    /// not shown until the scene loads again.
    /// </summary>
    void Start ()
    {
        controller_levels = FindObjectOfType<LevelSelectController>();

        // FIX BUG ON AD
        if(AdController.Instance != null)
        {
            AdController.Instance.ResetCalls();
        }

        // Button visibility follows the saved unlock flag; only an unlocked level can be opened and
        // shows its rating and number.
        Level savedLevel = Save.GetSavedLevel(enum_levelID);
        go_btn.SetActive(savedLevel.b_unlocked);
        if (!savedLevel.b_unlocked)
        {
            spr_levelSprite.SetSprite(str_blocked);
        }
        else
        {
            b_unlocked = true;

            // Set the sprite based on the level rating
            switch (savedLevel.enum_rating)
            {
                // A rating outside these five cases leaves the sprite as it was set in the scene.
                case Level.RATING.NONE:
                    spr_levelSprite.SetSprite(str_unrating);
                    break;
                case Level.RATING.C:
                    spr_levelSprite.SetSprite(str_c);
                    break;
                case Level.RATING.B:
                    spr_levelSprite.SetSprite(str_b);
                    break;
                case Level.RATING.A:
                    spr_levelSprite.SetSprite(str_a);
                    break;
                case Level.RATING.S:
                    spr_levelSprite.SetSprite(str_s);
                    break;
            }

            // Set the mission level number
            int i_levelNumber = (int)savedLevel.enum_id;
            // The number comes from the saved record's id, not from enum_levelID. Zero or below
            // hides both digits; otherwise only the last two digits are drawn.
            if (i_levelNumber <= 0)
            {
                spr_number0.gameObject.SetActive(false);
                spr_number00.gameObject.SetActive(false);
            }
            else
            {
                spr_number0.gameObject.SetActive(true);
                spr_number00.gameObject.SetActive(true);

                // Example: id 13 gives units 3 and tens 1; id 7 gives units 7 and tens 0, so it
                // reads 07; id 112 would read 12.
                int i_firstUnit = i_levelNumber % 10;
                int i_firstDecimal = (i_levelNumber / 10) % 10;

                switch (i_firstUnit)
                {
                    case 0:
                        spr_number0.SetSprite(str_0);
                        break;
                    case 1:
                        spr_number0.SetSprite(str_1);
                        break;
                    case 2:
                        spr_number0.SetSprite(str_2);
                        break;
                    case 3:
                        spr_number0.SetSprite(str_3);
                        break;
                    case 4:
                        spr_number0.SetSprite(str_4);
                        break;
                    case 5:
                        spr_number0.SetSprite(str_5);
                        break;
                    case 6:
                        spr_number0.SetSprite(str_6);
                        break;
                    case 7:
                        spr_number0.SetSprite(str_7);
                        break;
                    case 8:
                        spr_number0.SetSprite(str_8);
                        break;
                    case 9:
                        spr_number0.SetSprite(str_9);
                        break;
                }

                switch (i_firstDecimal)
                {
                    case 0:
                        spr_number00.SetSprite(str_0);
                        break;
                    case 1:
                        spr_number00.SetSprite(str_1);
                        break;
                    case 2:
                        spr_number00.SetSprite(str_2);
                        break;
                    case 3:
                        spr_number00.SetSprite(str_3);
                        break;
                    case 4:
                        spr_number00.SetSprite(str_4);
                        break;
                    case 5:
                        spr_number00.SetSprite(str_5);
                        break;
                    case 6:
                        spr_number00.SetSprite(str_6);
                        break;
                    case 7:
                        spr_number00.SetSprite(str_7);
                        break;
                    case 8:
                        spr_number00.SetSprite(str_8);
                        break;
                    case 9:
                        spr_number00.SetSprite(str_9);
                        break;
                }
            }
        }
    }
	
    public void GoToLevel()
    {
        // Returns silently while a fade runs, while the level is locked, or when Start found no
        // controller.
        if (StaticMethods.InFade() || !b_unlocked || controller_levels == null)
        {
            return;
        }

        controller_levels.GoToPlay(enum_levelID);
    }
}
