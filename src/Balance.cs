using UnityEngine;

public class Balance : MonoBehaviour
{
    /// <summary>
    /// Returns the top score for a level. It is static and needs no instance of this component.
    /// </summary>
    public static int GetMaxPointBalance(Level.LEVEL_ID id)
    {
        // This is the fallback for any id not listed below.
        int num = 100;
        // Cases only set num, so an id without a case gets 100 instead of an error.
        switch (id)
        {
            case Level.LEVEL_ID.TUTORIAL_01:
                num = 25;
                break;
            case Level.LEVEL_ID.TUTORIAL_02:
                num = 80;
                break;
            case Level.LEVEL_ID.TUTORIAL_03:
                num = 70;
                break;
            case Level.LEVEL_ID.TUTORIAL_04:
                num = 40;
                break;
            case Level.LEVEL_ID.LEVEL_01:
                num = 65;
                break;
            case Level.LEVEL_ID.LEVEL_02:
                num = 70;
                break;
            case Level.LEVEL_ID.LEVEL_03:
                num = 55;
                break;
            case Level.LEVEL_ID.LEVEL_04:
                num = 60;
                break;
            case Level.LEVEL_ID.LEVEL_05:
                num = 85;
                break;
            case Level.LEVEL_ID.LEVEL_06:
                num = 85;
                break;
            case Level.LEVEL_ID.LEVEL_07:
                num = 85;
                break;
            case Level.LEVEL_ID.LEVEL_08:
                num = 80;
                break;
            case Level.LEVEL_ID.LEVEL_09:
                num = 100;
                break;
            case Level.LEVEL_ID.LEVEL_10:
                num = 100;
                break;
            case Level.LEVEL_ID.LEVEL_11:
                num = 100;
                break;
            case Level.LEVEL_ID.LEVEL_12:
                num = 99;
                break;
            case Level.LEVEL_ID.LEVEL_13:
                num = 100;
                break;
            case Level.LEVEL_ID.LEVEL_14:
                num = 95;
                break;
            case Level.LEVEL_ID.LEVEL_15:
                num = 75;
                break;
            case Level.LEVEL_ID.LEVEL_16:
                num = 95;
                break;
            case Level.LEVEL_ID.LEVEL_17:
                num = 88;
                break;
            case Level.LEVEL_ID.LEVEL_18:
                num = 95;
                break;
            case Level.LEVEL_ID.LEVEL_19:
                num = 80;
                break;
            case Level.LEVEL_ID.LEVEL_20:
                num = 75;
                break;
            case Level.LEVEL_ID.LEVEL_21:
                // Tops are not ordered by level: LEVEL_21 at 25 is no higher than any tutorial.
                num = 25;
                break;
            case Level.LEVEL_ID.LEVEL_22:
                num = 30;
                break;
            case Level.LEVEL_ID.LEVEL_23:
                num = 95;
                break;
            case Level.LEVEL_ID.LEVEL_24:
                num = 80;
                break;
            case Level.LEVEL_ID.LEVEL_25:
                num = 80;
                break;
            // 110 here and for LEVEL_31 is above the fallback, so 100 is not a ceiling.
            case Level.LEVEL_ID.LEVEL_26:
                num = 110;
                break;
            case Level.LEVEL_ID.LEVEL_27:
                num = 100;
                break;
            case Level.LEVEL_ID.LEVEL_28:
                num = 100;
                break;
            case Level.LEVEL_ID.LEVEL_29:
                num = 92;
                break;
            case Level.LEVEL_ID.LEVEL_30:
                num = 95;
                break;
            case Level.LEVEL_ID.LEVEL_31:
                num = 110;
                break;
            case Level.LEVEL_ID.LEVEL_32:
                num = 100;
                break;
            case Level.LEVEL_ID.LEVEL_33:
                num = 90;
                break;
            case Level.LEVEL_ID.LEVEL_34:
                num = 50;
                break;
            case Level.LEVEL_ID.LEVEL_35:
                num = 30;
                break;
            case Level.LEVEL_ID.LEVEL_36:
                num = 85;
                break;
        }

        return num;
    }
}
