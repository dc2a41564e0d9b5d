/*
 * Stores player settings and level progress in PlayerPrefs through static getters and setters, and
 * each setter writes one key and flushes it with PlayerPrefs.Save. Flags are kept as ints where
 * any positive value reads as on, and a missing flag key reads as on. Level progress lives in one
 * string of ID*RATING*UNLOCK entries joined by '|'. SaveLevel rewrites that string entry by entry,
 * and the two readers parse it back into Level objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Save : MonoBehaviour {

    /// <summary>
    /// NONE is -1, so EN is 0, PT_BR is 1 and TOTAL is 2; these ints are the values that get
    /// stored.
    /// </summary>
    public enum LANGUAGE { NONE = -1, EN, PT_BR, TOTAL };

    public Save() {

    }

    static public LANGUAGE GetCurrentLanguage() {
        // A missing key gives LANGUAGE.NONE.
        return (LANGUAGE)PlayerPrefs.GetInt("DeviceLanguage", (int)LANGUAGE.NONE);
    }

    static public void SetCurrentLanguage(LANGUAGE devLang) {
        int lang = (int)devLang;
        PlayerPrefs.SetInt("DeviceLanguage", lang);
        PlayerPrefs.Save();
    }

    //SFX
    static public bool GetSFXEnable() {
        int sfx = PlayerPrefs.GetInt("SFX", 1);
        return sfx > 0;
    }

    static public void SetSFXEnable(bool enable) {
        int i_enable = enable ? 1 : 0;
        PlayerPrefs.SetInt("SFX", i_enable);
        PlayerPrefs.Save();

        // The running sound controller, if there is one, is told to reread its enables so the
        // change takes effect at once.
        if (SoundController.Instance != null)
            SoundController.Instance.UpdateEnables();
    }

    //BGM
    static public bool GetBGMEnable() {
        int bgm = PlayerPrefs.GetInt("BGM", 1);
        return bgm > 0;
    }

    static public void SetBGMEnable(bool enable) {
        int i_enable = enable ? 1 : 0;
        PlayerPrefs.SetInt("BGM", i_enable);
        PlayerPrefs.Save();

        if (SoundController.Instance != null)
            SoundController.Instance.UpdateEnables();
    }

    //VIBRATION
    static public bool GetVibrationEnable() {
        int vibr = PlayerPrefs.GetInt("Vibration", 1);
        return vibr > 0;
    }

    static public void SetVibrationEnable(bool enable) {
        int i_enable = enable ? 1 : 0;
        PlayerPrefs.SetInt("Vibration", i_enable);
        PlayerPrefs.Save();
    }

    //CONTROLLER
    static public GameController.CONTROL_TYPE GetControllerType() {
        // A missing key reads as 1, so swipe control is the default; any stored value other than 1
        // gives buttons.
        return PlayerPrefs.GetInt("SwipeControl", 1) == 1 ? GameController.CONTROL_TYPE.SWIPE : GameController.CONTROL_TYPE.BUTTONS;
    }

    static public void SetControllerType(GameController.CONTROL_TYPE type) {
        int i_type = type == GameController.CONTROL_TYPE.SWIPE ? 1 : 0;
        PlayerPrefs.SetInt("SwipeControl", i_type);
        PlayerPrefs.Save();
    }

    //FIRST GAME
    static public bool GetFirstGame() {
        int currentGameState = PlayerPrefs.GetInt("First", 1);
        return currentGameState > 0;
    }

    /// <summary>
    /// Stores 1 for true and 0 for false; GetFirstGame reads a missing key as true.
    /// </summary>
    static public void SetFirstGame(bool enable) {
        int iEnable = enable  ? 1 : 0;
        PlayerPrefs.SetInt("First", iEnable);
        PlayerPrefs.Save();
    }

    //LEVEL
    static public void SaveLevel(Level level) {
        // "NoLevel" marks a missing key, and each reader compares against the same literal.
        string s_pref = PlayerPrefs.GetString("Levels", "NoLevel");
        string s_id = ((int)level.enum_id).ToString();
        string s_rating = ((int)level.enum_rating).ToString();
        string s_unlock = level.b_unlocked ? "1" : "0";
        string txt = s_id + "*" + s_rating + "*" + s_unlock;

        //Verifica se nenhum level foi salvo
        if (s_pref == "NoLevel") {
            // With no saved progress, the new entry alone becomes the whole string.
            s_pref = txt;
        } else {

            //Recupera a lista de levels
            string[] levels = s_pref.Split('|');
            
            //Realiza a iteracao pelos levels atualizando seu post caso necessario
            if (levels != null) {
                // The string is rebuilt from scratch, and any entry without exactly three fields
                // is left out of the rebuilt string.
                s_pref = string.Empty;
                bool b_needToCreate = true;
                for (int i = 0; i < levels.Length; i++) {
                    string[] data = levels[i].Split('*');

                    //Atualiza o level caso seja encontrado
                    if (data.Length == 3) {

                        //Atualiza o level
                        if (data[0] == s_id) {
                            b_needToCreate = false;
                            // The rating is only ever raised: stored 2 with new 1 keeps 2, and
                            // stored 0 with new 1 stores 1. The unlock flag is always overwritten
                            // with the new value. int.Parse throws if the stored field is not a
                            // number.
                            if (int.Parse(data[1]) < (int)level.enum_rating) {
                                data[1] = ((int)level.enum_rating).ToString();
                            }
                            data[2] = s_unlock;
                        }

                        //Cria a string
                        if (string.IsNullOrEmpty(s_pref)) {
                            s_pref = data[0] + "*" + data[1] + "*" + data[2];
                        } else {
                            s_pref = s_pref + "|" + data[0] + "*" + data[1] + "*" + data[2];
                        }
                    }
                }

                // An id not found in the list is appended at the end; saving id 4, rating 1,
                // unlocked over "1*2*1" gives "1*2*1|4*1*1".
                if (b_needToCreate) {
                    s_pref = s_pref + "|" + txt;
                }
            }
        }

        /*
         FORMATO FINAL DA STRING
         FORMATO: ID*RATING*LOCK|ID*RATING*LOCK....*/

        //Salva no preferences
        PlayerPrefs.SetString("Levels", s_pref);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns one Level per well-formed entry in stored order, or an empty list when nothing has
    /// been saved.
    /// </summary>
    static public List<Level> GetSavedLevels() {
        List<Level> ls_return = new List<Level>();
        string s_pref = PlayerPrefs.GetString("Levels", "NoLevel");

        //Verifica se nenhum level foi salvo
        if (s_pref == "NoLevel") {
            return ls_return;
        }

        //Recupera a lista de levels
        string[] levels = s_pref.Split('|');

        if (levels == null) {
            return ls_return;
        }

        foreach (string level in levels) {
            string[] data = level.Split('*');

            if (data.Length == 3) {
                Level lvl = new Level();
                lvl.enum_id = (Level.LEVEL_ID)int.Parse(data[0]);
                lvl.enum_rating = (Level.RATING)int.Parse(data[1]);
                lvl.b_unlocked = data[2] == "1";
                ls_return.Add(lvl);
            }
        }

        return ls_return;
    }

    /// <summary>
    /// Defaults to rating NONE and locked when the level is not stored; the title, the intro and
    /// each win save the levels that are open.
    /// </summary>
    static public Level GetSavedLevel(Level.LEVEL_ID id) {
        Level lvl = new Level();
        lvl.enum_id = id;
        lvl.enum_rating = Level.RATING.NONE;
        lvl.b_unlocked = false;

        string s_pref = PlayerPrefs.GetString("Levels", "NoLevel");

        //Verifica se nenhum level foi salvo
        if (s_pref == "NoLevel") {
            return lvl;
        }

        //Recupera a lista de levels
        string[] levels = s_pref.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);

        if (levels == null) {
            return lvl;
        }

        foreach (string level in levels) {
            string[] data = level.Split(new char[] { '*' }, System.StringSplitOptions.RemoveEmptyEntries);

            // The first entry whose id matches wins; unlike SaveLevel, empty pieces from doubled
            // separators are dropped here before the field count is checked.
            if (data.Length == 3 && int.Parse(data[0]) == (int)id) {
                lvl.enum_id = (Level.LEVEL_ID)int.Parse(data[0]);
                lvl.enum_rating = (Level.RATING)int.Parse(data[1]);
                lvl.b_unlocked = data[2] == "1";
                return lvl;
            }
        }

        return lvl;
    }

    static public Level.LEVEL_ID GetLastPlayedLevel() {
        Level.LEVEL_ID level = (Level.LEVEL_ID)PlayerPrefs.GetInt("LastPlayerLevel", 0);

        //Corrige um bug que deixa o level como o ultimo level do tutorial
        if (level == Level.LEVEL_ID.TUTORIAL_03 || (int)level == 0) {
            level = Level.LEVEL_ID.TUTORIAL_01;
        }

        return level;
    }

    static public void SetLastLevel(Level.LEVEL_ID id) {
        int level = (int)id;
        PlayerPrefs.SetInt("LastPlayerLevel", level);
        PlayerPrefs.Save();
    }

}
