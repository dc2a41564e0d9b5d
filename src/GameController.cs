/*
 * Runs one level. Start fills in any unassigned scene references, subscribes to the Player's item
 * and kill events, caps the frame rate and publishes this object as the static Instance. During
 * play, items, kills and hits move a score bar. PlayerWin turns the bar's 0..1 ratio into a
 * rating, saves it and unlocks the next level. GAME_STATE is read by other scripts, such as the
 * enemy AIs, to stop acting outside play. StarGame sets IN_GAME, and PlayerDie and PlayerWin set
 * OUT_GAME. Pause, reset and polarity are static flags shared with other scripts, and
 * ResetAllElements puts the level back to its start before a retry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class GameController : MonoBehaviour
{
    // -----------------------------------------------------

    public enum GAME_STATE
    {
        IN_GAME           = 0,
        OUT_GAME          = 1        
    };

    public enum OBJECT_TYPE
    {
        POSITIVE          = 0,
        NEGATIVE          = 1,
        NEUTRAL           = 2
    }

    public enum CONTROL_TYPE
    {
        BUTTONS = 0,
        SWIPE   = 1,
    }

    // -----------------------------------------------------

    public static bool S_b_paused = false;

    /// <summary>
    /// Full white for the "on" look; the "off" colour below is the same white at 0.4 alpha.
    /// </summary>
    public static Color S_color_on = Color.white;

    public static Color S_color_off = new Color(1, 1, 1, 0.4f);

    // -----------------------------------------------------

    public static GameController Instance;

    /// <summary>
    /// Starts OUT_GAME, so AIs that check GetGameState stay idle until StarGame runs.
    /// </summary>
    private GAME_STATE enum_gameState = GAME_STATE.OUT_GAME;

    [Header("References")]

    public Player player_player;

    public Screenshake shakeCam_shake;

    public GameplayCamera cam_camera;

    public InGameHUD gameHud_hud;

    [Header("Control")]
    public BaseInput baseIn_buttons;
    public BaseInput baseIn_swipe;
    public BaseInput baseIn_keyboard;

    [Header("Level Config")]

    public Level.LEVEL_ID enum_currentLevel;

    public Level.LEVEL_ID enum_nextLevel;

    public bool b_finalMission;

    [Header("BGM")]

    public SoundController.BGM enum_bgm;

    [Header("ADs Controller")]

    public bool b_blockAdsInDeath;

    public bool b_blockAdsInVictory;

    // -----------------------------------------------------

    private int i_collectedItems;

    private int i_currentDeadEnemies;

    // -----------------------------------------------------

    public static bool S_b_isPositive = true;

    /// <summary>
    /// This default of 100 is replaced in Start by the value from Balance for the current level;
    /// GetCurrentBarValue treats a max of 0 as a full bar.
    /// </summary>
    private float f_maxBarValue = 100f;

    private float f_currentBarValue = 0f;

    /// <summary>
    /// Points removed per hit; items add f_coinValue and kills add f_enemyValue, so two kills (+10)
    /// cancel one hit (-10).
    /// </summary>
    private float f_hitDebit = 10f;

    private float f_enemyValue = 5f;

    private float f_coinValue = 1f;

    private Level.RATING enum_rating;

    // -----------------------------------------------------

    [Header("Enemy List")]

    public List<Enemy> list_enemies = new List<Enemy> ();

    // -----------------------------------------------------

    // -----------------------------------------------------

    void Start()
    {
        // bar startup

        f_maxBarValue = Balance.GetMaxPointBalance(enum_currentLevel);

        // basic startup

        if (player_player == null)
        {
            // Inspector assignments take priority; the scene search only fills gaps, and a field
            // stays null if no such object exists.
            player_player = FindObjectOfType<Player>();
        }
        if (shakeCam_shake == null)
        {
            shakeCam_shake = FindObjectOfType<Screenshake>();
        }
        if (cam_camera == null)
        {
            cam_camera = FindObjectOfType<GameplayCamera>();
        }
        if (gameHud_hud == null)
        {
            gameHud_hud = FindObjectOfType<InGameHUD>();
        }

        // event update 

        if (player_player != null)
        {
            // Pickups and kills reach the bar through these Player events rather than through
            // direct calls.
            player_player.GET_ITEM += GetItem;
            player_player.KILL_ENEMY += KillEnemy;
        }

        // limit fps rate

        Application.targetFrameRate = 60;

        // Polarity is forced back to positive because S_b_isPositive is static and keeps its value
        // across scene loads. Instance is assigned only here, in Start, so it is not set by this
        // object before Start runs.
        ResetPolarity();

        // make global

        Instance = this;

        // get current rating

        enum_rating = Save.GetSavedLevel (enum_currentLevel).enum_rating;

        // save in savedata

        Save.SetLastLevel (enum_currentLevel);
    }

    // -----------------------------------------------------
    // -----------------------------------------------------

    public void GetItem ()
    {
        i_collectedItems ++;

        f_currentBarValue += f_coinValue;

        // Every bar change is clamped to 0..max. For example, with max 100 and the bar at 99.5, a
        // coin gives 100.5, which is clamped to 100.
        f_currentBarValue = Mathf.Clamp(f_currentBarValue, 0f, f_maxBarValue);
    }

    public void KillEnemy ()
    {
        i_currentDeadEnemies ++;

        f_currentBarValue += f_enemyValue;

        f_currentBarValue = Mathf.Clamp(f_currentBarValue, 0f, f_maxBarValue);
    }

    public void ReceiveHit ()
    {
        // The bar never goes negative: a hit at 5 gives -5, which is clamped to 0.
        f_currentBarValue -= f_hitDebit;

        f_currentBarValue = Mathf.Clamp(f_currentBarValue, 0f, f_maxBarValue);
    }

    // -----------------------------------------------------

    public void PlayerDie ()
    {
        // A death only ends play and shows the menu; nothing is saved and the rating is left
        // unchanged.
        enum_gameState = GAME_STATE.OUT_GAME;

        gameHud_hud.DeathMenu ();
    }

    public void PlayerWin ()
    {
        // The rating is taken from the bar ratio. A ratio of 1 or more gives S, 0.66 or more gives
        // A, 0.33 or more gives B, and anything lower gives C. With max 100 and a bar of 40, the
        // ratio is 0.4, which gives B.
        enum_gameState = GAME_STATE.OUT_GAME;

        // simple calc

        if (GetCurrentBarValue()>=1f)
        {
            enum_rating = Level.RATING.S;
        }
        else if (GetCurrentBarValue()>=0.66f)
        {
            enum_rating = Level.RATING.A;
        }
        else if (GetCurrentBarValue()>=0.33f)
        {
            enum_rating = Level.RATING.B;
        }
        else 
        {
            enum_rating = Level.RATING.C;
        }

        // save it

        Level level_new = new Level ();

        // The current level is saved as unlocked, with the rating computed just above.
        level_new.enum_id = enum_currentLevel;
        level_new.enum_rating = enum_rating;
        level_new.b_unlocked = true;

        Save.SaveLevel (level_new);

        // unblock next level

        level_new.enum_id = enum_nextLevel;
        // The same Level object is rewritten after the first save so the next level is stored as
        // unlocked with no rating yet.
        level_new.enum_rating = Level.RATING.NONE;
        level_new.b_unlocked = true;

        Save.SaveLevel(level_new);

        // The win menu opens only after both saves have been requested.
        gameHud_hud.WinMenu ();
    }

    public void StarGame ()
    {
        // un reset elements

        S_b_reset = false;

        // S_b_reset is cleared first, so MakeReset reports false once play has started.
        enum_gameState = GAME_STATE.IN_GAME;
    }
    
    // -----------------------------------------------------

    public void ResetAllElements ()
    {
        // Without a player nothing is reset, not even the counters or the pause flag.
        if (player_player == null)
        {
            return;
        }

        // un pause
        
        PauseGame (false);

        // reset counters

        i_collectedItems = 0;

        i_currentDeadEnemies = 0;

        // Zeroing the bar sets the ratio back to 0, which would give a C rating if the level were
        // won with no further points.
        f_currentBarValue = 0;

        // button type

        if (Save.GetControllerType() == CONTROL_TYPE.BUTTONS)
        {
            // In button mode the player reads from the button input, and only that input's object
            // is active.
            player_player.baseIn_input = this.baseIn_buttons;

            baseIn_buttons.gameObject.SetActive(true);

            baseIn_swipe.gameObject.SetActive(false);

            baseIn_keyboard.gameObject.SetActive(false);
        }
        else if (Save.GetControllerType() == CONTROL_TYPE.SWIPE)
        {
            player_player.baseIn_input = this.baseIn_swipe;

            baseIn_swipe.gameObject.SetActive(true);

            baseIn_buttons.gameObject.SetActive(false);

            baseIn_keyboard.gameObject.SetActive(false);
        }
        else 
        {
            // For any other saved controller type, all three input objects are disabled and the
            // player's input reference is left as it was.
            baseIn_swipe.gameObject.SetActive(false);

            baseIn_buttons.gameObject.SetActive(false);

            baseIn_keyboard.gameObject.SetActive(false);
        }

        // ponso start

        ResetPolarity();

        // reset player

        player_player.ResetPlayer();

        // camera elements

        if (cam_camera!=null)
        {
            // The camera jumps straight to the player instead of lerping, so the retry does not
            // start with a pan.
            cam_camera.TeleportingToPlayer();
        }

        // enemy reset

        for (int i = 0; i<list_enemies.Count; i++)
        {
            // Destroyed or empty list entries are skipped instead of throwing.
            if (list_enemies[i]==null)
            {
                continue;
            }

            list_enemies[i].Reset ();
        }

        // reset elements

        S_b_reset = true;

        // add reset

        if (AdController.Instance!=null)
        {
            // Any current ad is destroyed before a new interstitial is requested, so one is ready
            // for the next death or win.
            AdController.Instance.DestroyAd ();

            AdController.Instance.RequestInterstitialAd ();
        }
    }

    /// <summary>
    /// The player counts as fallen when its y plus the margin is still below the camera's
    /// lower-left limit. For example, y = -12 with margin 1 against a limit of -10 gives -11 &lt;
    /// -10, which is true. The method returns false if no camera can be found.
    /// </summary>
    public bool CheckPlayerDie (Vector2 currentPosi, float margin)
    {
        bool b_return = false;

        // protections

        if (cam_camera == null)
        {
            cam_camera = FindObjectOfType<GameplayCamera>();
        }
        if (cam_camera==null)
        {
            return b_return;
        }

        // testing limit

        if (currentPosi.y + margin < cam_camera.go_lowerLeftLimit.transform.position.y)
        {
            b_return = true;
        }

        // return

        return b_return;
    }

    // -----------------------------------------------------

    public void AddEnemyInList (Enemy enemy)
    {
        // Duplicates are not filtered, so an enemy added twice is reset twice.
        list_enemies.Add (enemy);
    }

    // -----------------------------------------------------

    public GAME_STATE GetGameState ()
    {
        return this.enum_gameState;
    }

    public int GetPlayerLives ()
    {
        return player_player.GetLives();
    }

    public int GetCurrentDeadeEnemies ()
    {
        return i_currentDeadEnemies;
    }

    public int GetCollectedItems ()
    {
        return this.i_collectedItems;
    }

    // -----------------------------------------------------

    public void NextLevel ()
    {
        StartCoroutine(NextLevelCoroutine());
    }

    private IEnumerator NextLevelCoroutine ()
    {
        if (b_finalMission)
        {
            // The final mission always goes to the "Ending" scene, whatever enum_nextLevel holds.
            AsyncOperation op = SceneManager.LoadSceneAsync("Ending");

            yield return op;
        }
        else 
        {
            // The scene is found by the enum member's name, so each Level.LEVEL_ID name must match
            // a scene in the build.
            AsyncOperation op = SceneManager.LoadSceneAsync(this.enum_nextLevel.ToString());

            yield return op;
        }
    }

    public GameplayCamera GetCamera ()
    {
        return this.cam_camera;
    }

    // -----------------------------------------------------

    public void ShakeCam ()
    {
        if (this.shakeCam_shake == null)
        {
            return;
        }
        this.shakeCam_shake.Shake ();
    }

    public float GetCurrentBarValue ()
    {
        // This guard avoids dividing by zero; a level with no points available counts as full,
        // which rates S on a win.
        if (f_maxBarValue == 0f)
        {
            return 1f;
        }
        return f_currentBarValue / f_maxBarValue;
    }

    public void PlayBgm ()
    {
        if (SoundController.Instance!=null)
        {
            SoundController.Instance.PlayBgm (this.enum_bgm);
        }
    }

    // -----------------------------------------------------

    public Player GetPlayer ()
    {
        return this.player_player;
    }

    public Level.RATING GetRating ()
    {
        return enum_rating;
    }

    // -----------------------------------------------------

    public static void PauseGame (bool pause)
    {
        // Only the shared flag changes; code elsewhere has to poll IsPaused to actually stop.
        S_b_paused = pause;
    }

    public static bool IsPaused ()
    {
        return S_b_paused;
    }

    // -----------------------------------------------------

    private static bool S_b_reset = false;

    /// <summary>
    /// True from the end of ResetAllElements until StarGame clears it, which lets other scripts
    /// detect that a reset has just happened.
    /// </summary>
    public static bool MakeReset ()
    {
        return S_b_reset;
    }

    // -----------------------------------------------------
    // -----------------------------------------------------

    public void SwithPolarity ()
    {
        // basic propection

        if (GameController.IsPaused() || StaticMethods.InFade() || GetGameState() == GAME_STATE.OUT_GAME)
        {
            // Switching is ignored while paused, during a fade or outside play.
            return;
        }

        // other chances

        S_b_isPositive = !S_b_isPositive;

        // The HUD orb is toggled on every accepted switch, so it stays in step with
        // S_b_isPositive.
        gameHud_hud.SwithOrb ();

        // vibration

        if (Save.GetVibrationEnable())
        { 
            // Vibration is only used when the saved setting allows it.
            Handheld.Vibrate ();
        }

        // sfx

        if (SoundController.Instance != null)
        {
            if (S_b_isPositive)
            {
                // The new polarity picks the sound: positive plays TURN_FIRE, negative plays
                // TURN_ICE.
                SoundController.Instance.PlaySFX(SoundController.SFX.TURN_FIRE);
            }
            else
            {
                SoundController.Instance.PlaySFX(SoundController.SFX.TURN_ICE);
            }
        }
    }

    public void ResetPolarity ()
    {
        // Positive is the starting polarity for both Start and ResetAllElements.
        S_b_isPositive = true;
    }

    // -----------------------------------------------------

    public static bool IsPositive ()
    {
        return S_b_isPositive;
    }
}
