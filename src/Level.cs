using UnityEngine;

/// <summary>
/// Saved state of one level: which level, the best rating reached and whether it can be played.
/// </summary>
public class Level
{
    // -----------------------------------------------------

    /// <summary>
    /// The member names are the scene names. Tutorials are below 0, 0 means no level, and each
    /// LEVEL_n is n.
    /// </summary>
    public enum LEVEL_ID
    {
        TUTORIAL_01       = -4,
        TUTORIAL_02       = -3,
        TUTORIAL_03       = -2,
        TUTORIAL_04       = -1,
        LEVEL_01          = 1,
        LEVEL_02          = 2,
        LEVEL_03          = 3,
        LEVEL_04          = 4,
        LEVEL_05          = 5,
        LEVEL_06          = 6,
        LEVEL_07          = 7,
        LEVEL_08          = 8,
        LEVEL_09          = 9,
        LEVEL_10          = 10,
        LEVEL_11          = 11,
        LEVEL_12          = 12,
        LEVEL_13          = 13,
        LEVEL_14          = 14,
        LEVEL_15          = 15,
        LEVEL_16          = 16,
        LEVEL_17          = 17,
        LEVEL_18          = 18,
        LEVEL_19          = 19,
        LEVEL_20          = 20,
        LEVEL_21          = 21,
        LEVEL_22          = 22,
        LEVEL_23          = 23,
        LEVEL_24          = 24,
        LEVEL_25          = 25,
        LEVEL_26          = 26,
        LEVEL_27          = 27,
        LEVEL_28          = 28,
        LEVEL_29          = 29,
        LEVEL_30          = 30,
        LEVEL_31          = 31,
        LEVEL_32          = 32,
        LEVEL_33          = 33,
        LEVEL_34          = 34,
        LEVEL_35          = 35,
        LEVEL_36          = 36
    }

    /// <summary>
    /// A better rating has a higher value, since Save.SaveLevel keeps the higher one.
    /// </summary>
    public enum RATING
    {
        NONE              = 0,
        C                 = 1,
        B                 = 2,
        A                 = 3,
        S                 = 4
    }

    // -----------------------------------------------------

    public LEVEL_ID enum_id;

    public RATING enum_rating;

    public bool b_unlocked;
}
