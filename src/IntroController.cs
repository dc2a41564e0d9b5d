/*
 * Runs the intro scene. It records the first tutorial level as unlocked, scrolls the camera right
 * at a constant speed while the parallax elements follow, fades in, and types a localized story
 * one character at a time. Finish works in two steps: the first call during typing shows the whole
 * text at once, and a later call disables the play button, fades music and screen, and loads the
 * tutorial scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class IntroController : MonoBehaviour 
{
    [Header("Setup")]
    public tk2dSprite spr_fade;
    public tk2dUIItem ui_play;
    public tk2dTextMesh txt_text;

    [Header("Parallax")]
    public GameObject go_camera;
    public GameObject go_parallaxTarget;

    [Header("Text")]
    public float f_textSpeed = 0.05f;

    public float f_cameraSpeed = 1f;
    /// <summary>
    /// Null entries are skipped both in Start and in Update.
    /// </summary>
    public List<ParallaxElement> list_parallax = new List<ParallaxElement>();

    private string str_text; 
    private bool b_textCompleted;
    /// <summary>
    /// Cleared once the final transition starts, which makes Finish ignore later calls while that
    /// fade runs.
    /// </summary>
    private bool b_authorize = true;

	void Start () 
    {
        // Stores TUTORIAL_01 as unlocked with rating NONE each time the intro starts.
        Save.SaveLevel(new Level(){enum_id = Level.LEVEL_ID.TUTORIAL_01, enum_rating = Level.RATING.NONE, b_unlocked = true});

        for (int i = 0; i < list_parallax.Count; i++)
        {
            if (list_parallax[i] == null)
            {
                continue;
            }
            // Every element gets the same limit target.
            list_parallax[i].go_targetLimit = go_parallaxTarget;
        }

        // PT_BR gets Portuguese text; EN and every other language get the English text.
        switch (Save.GetCurrentLanguage())
        {
            case Save.LANGUAGE.EN:
                str_text = "Many years ago, in a part of the untold story of feudal Japan," 
                           + "\nmighty Daimyo seeks relentlessly for the Kusanagi Sword," 
                           + "\ncausing a war against the Hi to Kori clan, masters of the ninjutsu" 
                           + "\nand guardians of this legendary sword." 
                           + "\n\nAfter days of battle, the ninjas were no match for the samurai's" 
                           + "\npower. The secret of control over fire and ice was stolen by" 
                           + "\nDaimyo's army and the sword ripped from the guardians." 
                           + "\n\nSenshu, the ninja known as \"Sword Shaker\", is chosen to set" 
                           + "\nout on a quest for the Kusanagi Sword and have his REVENGE!";
                break;
            case Save.LANGUAGE.PT_BR:
                str_text = "Há muito anos, em uma parte não contada da história do Japão," 
                           + "\num poderoso Daimyo procura implacavelmente pela Espada Kusanagi," 
                           + "\ncausando uma guerra contra o clã Hi to Kori, mestres do ninjutsu" 
                           + "\ne guardiã dessa lendária espada." 
                           + "\n\nDepois de dias de batalha, os ninjas não foram páreos para os" 
                           + "\npoderes dos samurais. O segredo do controle sobre o fogo e gelo foi " 
                           + "\nroubado pelo exército do Daimyo e a espada arrancada de seus" 
                           + "\nguardiões. Senshu, o ninja conhecido como \"Espada Trêmula\", " 
                           + "\né escolhido para partir em uma jornada em busca da espada" 
                           + "\nKusanagi e ter sua VINGANÇA!";
                break;
            default:
                str_text = "Many years ago, in a part of the untold story of feudal Japan," 
                           + "\nmighty Daimyo seeks relentlessly for the Kusanagi Sword," 
                           + "\ncausing a war against the Hi to Kori clan, masters of the ninjutsu" 
                           + "\nand guardians of this legendary sword." 
                           + "\n\nAfter days of battle, the ninjas were no match for the samurai's" 
                           + "\npower. The secret of control over fire and ice was stolen by" 
                           + "\nDaimyo's army and the sword ripped from the guardians." 
                           + "\n\nSenshu, the ninja known as \"Sword Shaker\", is chosen to set" 
                           + "\nout on a quest for the Kusanagi Sword and have his REVENGE!";
                break;
        }
        StartMain();
    }
	
	void Update () 
    {
        //// MOVE CAMERA POSITION
        Vector3 v3_cameraLastPosition = go_camera.transform.position;
        Vector3 v3_newCameraPosition = v3_cameraLastPosition;
        // The movement is frame-rate independent: at speed 1 and 60 fps the camera moves about
        // 0.0167 units per frame.
        v3_newCameraPosition.x += f_cameraSpeed * Time.deltaTime;
        go_camera.transform.position = v3_newCameraPosition;

        //// UPDATE INSIDE PARALLAX CONTROLLERS
        Vector3 v3_cameraShift = v3_newCameraPosition - v3_cameraLastPosition;
        v3_cameraShift.z = 0; //// DON'T SHIFT Z
        for (int i = 0; i < list_parallax.Count; i++)
        {
            if (list_parallax[i] == null)
            {
                continue;
            }
            list_parallax[i].UpdatePosition(v3_cameraShift);
        }

        //// CHECK KEEP INSIDE LIMITS
        for (int i = 0; i < list_parallax.Count; i++)
        {
            if (list_parallax[i] == null)
            {
                continue;
            }

            list_parallax[i].CheckLimits();
        }
	}

    public void StartMain()
    {
        if (StaticMethods.InFade())
        {
            return;
        }

        StartCoroutine(StartMainCoroutine());
    }
    /// <summary>
    /// The fade-out runs first, then one character is added every f_textSpeed seconds, so 0.05
    /// gives about 20 characters per second. The text is marked complete only after the last
    /// character.
    /// </summary>
    private IEnumerator StartMainCoroutine()
    {
        yield return StartCoroutine(StaticMethods.QuickFadeOutScreen(spr_fade, 1f, 1f, 0f));

        //// START THE DIALOGUE
        string currentText = string.Empty;
        for (int i = 0; i < str_text.Length; )
        {
            currentText += str_text[i++];
            txt_text.text = currentText;
            yield return new WaitForSeconds(f_textSpeed);
        }

        b_textCompleted = true;
    }

    public void Finish()
    {
        // Returns only while a fade is running and b_authorize is false, meaning after the final
        // transition has begun. A call during the opening fade still goes through.
        if (StaticMethods.InFade() && !b_authorize)
        {
            return;
        }

        // Stops the typing coroutine and any fade running in this component, so the full text can
        // replace the partial text at once; an opening fade stopped half way is hidden, as at its end.
        StopAllCoroutines();
        // The first call only completes the text; the next call, with the text already complete,
        // starts leaving the scene.
        if (!b_textCompleted)
        {
            spr_fade.gameObject.SetActive(false);
            txt_text.text = str_text;
            b_textCompleted = true;
        }
        else
        {
            ui_play.enabled = false; //// Disable ui interaction before the first level
            b_authorize = false;
            StartCoroutine(FinishCoroutine());
        }
    }
    /// <summary>
    /// Fades the screen to opaque over one second, then loads the scene whose name is TUTORIAL_01's
    /// enum name.
    /// </summary>
    private IEnumerator FinishCoroutine()
    {
        if (SoundController.Instance != null)
        {
            SoundController.Instance.FadeOutBgm(); 
        }

        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_fade, 1f, 0f, 1f));
        AsyncOperation ao = SceneManager.LoadSceneAsync(Level.LEVEL_ID.TUTORIAL_01.ToString());
        yield return ao;
    }
}
