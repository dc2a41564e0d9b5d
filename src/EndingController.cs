/*
 * Runs the ending scene: picks the closing text by saved language, fades the screen in, walks the
 * ninja to a marker, reveals the sword and a dimmed backdrop, then types the text before showing
 * the rating and return buttons. StartMainCoroutine drives this sequence, CompleteText cuts the
 * typing short, and Finish fades out and loads the title scene. Every step is a coroutine on this
 * component, so StopAllCoroutines in CompleteText and Finish ends whatever part is running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class EndingController : MonoBehaviour
{
    [Header("Setup")]
    public tk2dSprite spr_fade;
    public GameObject go_goToMain;
    public GameObject go_rating;
    public tk2dSprite spr_sword;
    public tk2dTextMesh txt_text;
    public tk2dSprite spr_alphaBg;

    [Header("Animation")]
    public GameObject go_ninja;
    public GameObject go_runLimit;
    public float f_runSpeed;
    public tk2dSpriteAnimator sprAnim_ninja;
    public string str_run;
    public string str_idle;

    [Header("Text")]
    public float f_textSpeed = 0.05f;

    //private
    private string str_text;
    /// <summary>
    /// True only while characters are being typed, so CompleteText is ignored during the intro
    /// animations and after the text is complete.
    /// </summary>
    private bool b_authorizeCompletText;

    public string str_titleScene = "Main";

    // Use this for initialization
    void Start()
    {
        // SoundController.Instance may be null, so each use here is guarded and the scene still
        // runs without sound.
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBgm(SoundController.BGM.TITLE);
        }
        // Any language other than EN or PT_BR, such as NONE, falls through to the English text.
        if (Save.GetCurrentLanguage() == Save.LANGUAGE.EN)
        {
            str_text = "Congratulations, Senshu! You have proven to be the legendary\n\"Sword Shaker\" overcoming various obstacles and defeating\nmany enemies. But it was all a trick of the mighty Daimyo! The\nsword was an illusion and it is elsewhere.\n\nYou will need to wait a little longer to prepare and continue the\nbattle against the samurai!\n\nIn that time, click on the scroll below and evaluate your adventure!\nSoon the fight will continue!";
        } else if (Save.GetCurrentLanguage() == Save.LANGUAGE.PT_BR)
        {
            str_text = "Parabéns, Senshu! Você provou ser o lendário\n\"Espada Trêmula\"superando vários obstáculos e derrotando\nmuitos inimigos. Mas foi tudo um truque do poderoso Daimyo!\nA espada foi uma ilusão e está em outro lugar.\n\nVocê precisará esperar um pouco mais para se preparar e continuar\na batalha contra os samurais!\n\nEnquanto isso, clique no botão abaixo e avalie sua aventura!\nLogo a luta continuará!";
        } else
        {
            //English
            str_text = "Congratulations, Senshu! You have proven to be the legendary\n\"Sword Shaker\" overcoming various obstacles and defeating\nmany enemies. But it was all a trick of the mighty Daimyo! The\nsword was an illusion and it is elsewhere.\n\nYou will need to wait a little longer to prepare and continue the\nbattle against the samurai!\n\nIn that time, click on the scroll below and evaluate your adventure!\nSoon the fight will continue!";
        }

        StartMain();
    }

    /// <summary>
    /// Returns early while StaticMethods.InFade() returns true; otherwise starts the sequence and
    /// hides both buttons until the text has been shown.
    /// </summary>
    public void StartMain()
    {
        if (StaticMethods.InFade())
            return;

        StartCoroutine(StartMainCoroutine());

        go_rating.SetActive(false);
        go_goToMain.SetActive(false);
    }

    IEnumerator StartMainCoroutine()
    {
        yield return StartCoroutine(StaticMethods.QuickFadeOutScreen(spr_fade, 1f, 1f, 0f));

        //Start ninja update
        sprAnim_ninja.PlayFromFrame(str_run, 0);
        // Moves the ninja right by f_runSpeed * deltaTime each frame until its x reaches the
        // limit's x; at f_runSpeed 3 and 60 fps that is 0.05 units a frame, so it can pass the
        // marker by up to one step.
        while (go_ninja.transform.position.x < go_runLimit.transform.position.x)
        {
            go_ninja.transform.position += new Vector3(f_runSpeed * Time.deltaTime, 0f);
            yield return null;
        }
        sprAnim_ninja.PlayFromFrame(str_idle, 0);
        yield return StartCoroutine(StaticMethods.QuickFadeOutScreen(spr_sword, 1f, 1f, 0f));
        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_alphaBg, 1f, 0f, 0.3f));

        //start text
        b_authorizeCompletText = true;        
        // Appends one character per wait, so with f_textSpeed 0.05 the text appears at about 20
        // characters a second, and each step rewrites the whole mesh text.
        int i = 0;
        string currentText = string.Empty;
        while (i < str_text.Length)
        {
            currentText += str_text[i++];
            txt_text.text = currentText;
            yield return new WaitForSeconds(f_textSpeed);
        }

        //all text is compreenhsible
        b_authorizeCompletText = false;
        go_rating.SetActive(true);
        go_goToMain.SetActive(true);
    }

    /// <summary>
    /// StopAllCoroutines ends StartMainCoroutine before it reaches its own end, so this method
    /// clears the flag and shows the buttons in its place.
    /// </summary>
    public void CompleteText()
    {
        if (!b_authorizeCompletText)
            return;

        StopAllCoroutines();
        txt_text.text = str_text;
        b_authorizeCompletText = false;

        go_rating.SetActive(true);
        go_goToMain.SetActive(true);
    }

    public void Finish ()
    {
        if (StaticMethods.InFade())
            return;

        go_rating.SetActive(false);
        go_goToMain.SetActive(false);

        // Stops any coroutine still running on this component before the fade to the title scene
        // begins.
        StopAllCoroutines();
        StartCoroutine(FinishCoroutine());
        if (SoundController.Instance != null)
        {
            //effect
            SoundController.Instance.PlayBtn();
        }
    }    

    IEnumerator FinishCoroutine ()
    {
        // The fade is yielded on first so the scene switch starts only after it has finished.
        yield return StartCoroutine(StaticMethods.QuickFadeInScreen(spr_fade, 1f, 0f, 1f));
        if (SoundController.Instance != null)
        {
            SoundController.Instance.FadeOutBgm();
        }
        AsyncOperation async = SceneManager.LoadSceneAsync(str_titleScene);
        yield return async;
    }

    public void Rating ()
    {
        // Opens the store listing through the platform's URL handler and plays the button sound;
        // unlike Finish it does not check for a fade.
        Application.OpenURL("market://details?id=" + "com.example.shakeninja");
        if (SoundController.Instance != null)
        {
            SoundController.Instance.PlayBtn();
        }
    }
}
