/*
 * Maps each level identifier to a maximum point value through one static lookup. The class derives
 * from MonoBehaviour but keeps no state, so GetMaxPointBalance is called without an instance. The
 * values are fixed in code, so changing a level's value means editing its case.
 */
using UnityEngine;

public class Balance : MonoBehaviour
{
    /// <summary>
    /// Pure lookup: the same id always gives the same result. Listed ids give values from 25 to
    /// 110, and any other id gives 100.
    /// </summary>
    public static int GetMaxPointBalance(Level.LEVEL_ID id)
    {
        int i_maxPoints = 100;
        // Cases only set i_maxPoints, so an id without a case gets 100 instead of an error.
        switch (id)
        {
            // The four tutorial values run 25, 80, 70, 40, so the tutorials do not grow steadily
            // in points.
            case Level.LEVEL_ID.TUTORIAL_01:
                i_maxPoints = 25;
                break;
            case Level.LEVEL_ID.TUTORIAL_02:
                i_maxPoints = 80;
                break;
            case Level.LEVEL_ID.TUTORIAL_03:
                i_maxPoints = 70;
                break;
            case Level.LEVEL_ID.TUTORIAL_04:
                i_maxPoints = 40;
                break;
            // LEVEL_01 to LEVEL_08 stay between 55 and 85, below the default 100.
            case Level.LEVEL_ID.LEVEL_01:
                i_maxPoints = 65;
                break;
            case Level.LEVEL_ID.LEVEL_02:
                i_maxPoints = 70;
                break;
            case Level.LEVEL_ID.LEVEL_03:
                i_maxPoints = 55;
                break;
            case Level.LEVEL_ID.LEVEL_04:
                i_maxPoints = 60;
                break;
            case Level.LEVEL_ID.LEVEL_05:
                i_maxPoints = 85;
                break;
            case Level.LEVEL_ID.LEVEL_06:
                i_maxPoints = 85;
                break;
            case Level.LEVEL_ID.LEVEL_07:
                i_maxPoints = 85;
                break;
            case Level.LEVEL_ID.LEVEL_08:
                i_maxPoints = 80;
                break;
            // LEVEL_09, 10, 11, 13, 27, 28 and 32 set 100, the same as the default. Deleting any
            // of these cases would leave its result unchanged.
            case Level.LEVEL_ID.LEVEL_09:
                i_maxPoints = 100;
                break;
            case Level.LEVEL_ID.LEVEL_10:
                i_maxPoints = 100;
                break;
            case Level.LEVEL_ID.LEVEL_11:
                i_maxPoints = 100;
                break;
            // LEVEL_12 gives 99, one below the default, so this case does change the result.
            case Level.LEVEL_ID.LEVEL_12:
                i_maxPoints = 99;
                break;
            case Level.LEVEL_ID.LEVEL_13:
                i_maxPoints = 100;
                break;
            case Level.LEVEL_ID.LEVEL_14:
                i_maxPoints = 95;
                break;
            case Level.LEVEL_ID.LEVEL_15:
                i_maxPoints = 75;
                break;
            case Level.LEVEL_ID.LEVEL_16:
                i_maxPoints = 95;
                break;
            case Level.LEVEL_ID.LEVEL_17:
                i_maxPoints = 88;
                break;
            case Level.LEVEL_ID.LEVEL_18:
                i_maxPoints = 95;
                break;
            case Level.LEVEL_ID.LEVEL_19:
                i_maxPoints = 80;
                break;
            case Level.LEVEL_ID.LEVEL_20:
                i_maxPoints = 75;
                break;
            // LEVEL_21 matches TUTORIAL_01 at 25, the lowest value in the table, and LEVEL_22
            // follows at 30.
            case Level.LEVEL_ID.LEVEL_21:
                i_maxPoints = 25;
                break;
            case Level.LEVEL_ID.LEVEL_22:
                i_maxPoints = 30;
                break;
            case Level.LEVEL_ID.LEVEL_23:
                i_maxPoints = 95;
                break;
            case Level.LEVEL_ID.LEVEL_24:
                i_maxPoints = 80;
                break;
            case Level.LEVEL_ID.LEVEL_25:
                i_maxPoints = 80;
                break;
            // LEVEL_26 and LEVEL_31 give 110, the only values above the default 100. Callers must
            // not treat 100 as an upper bound.
            case Level.LEVEL_ID.LEVEL_26:
                i_maxPoints = 110;
                break;
            case Level.LEVEL_ID.LEVEL_27:
                i_maxPoints = 100;
                break;
            case Level.LEVEL_ID.LEVEL_28:
                i_maxPoints = 100;
                break;
            case Level.LEVEL_ID.LEVEL_29:
                i_maxPoints = 92;
                break;
            case Level.LEVEL_ID.LEVEL_30:
                i_maxPoints = 95;
                break;
            case Level.LEVEL_ID.LEVEL_31:
                i_maxPoints = 110;
                break;
            case Level.LEVEL_ID.LEVEL_32:
                i_maxPoints = 100;
                break;
            case Level.LEVEL_ID.LEVEL_33:
                i_maxPoints = 90;
                break;
            // LEVEL_34 and LEVEL_35 drop to 50 and 30 between levels that stay at 85 or more.
            case Level.LEVEL_ID.LEVEL_34:
                i_maxPoints = 50;
                break;
            case Level.LEVEL_ID.LEVEL_35:
                i_maxPoints = 30;
                break;
            case Level.LEVEL_ID.LEVEL_36:
                i_maxPoints = 85;
                break;
        }

        // Always returns a positive value. An unlisted id falls back to the 100 set at the start.
        return i_maxPoints;
    }
}
