/*
 * Holds shared gravity and world scale constants and one static scene flag.
 */
using UnityEngine;

public class GlobalInfo{

    public const float C_f_gravity = 10.0f;
    public const float C_f_worldScale = 25.0f;
    
    static public bool S_b_lastSceneIsTitleOrLevelSelect = false;
}
