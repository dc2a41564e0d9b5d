/*
 * Fades every sprite in list_sprites in over f_timeToShow seconds, holds for f_timeInScreen, fades
 * them out over f_timeToHide, and then loads the Main scene. One coroutine started from Start runs
 * the three phases in order, one step per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    public List<tk2dSprite> list_sprites = new List<tk2dSprite>();
    public float f_timeToShow = 0.1f;
    public float f_timeInScreen = 0.1f;
    public float f_timeToHide = 0.1f;

    void Start ()
    {
        StartCoroutine(SplashRoutine());
    }

    IEnumerator SplashRoutine()
    {
        // Show
        float f_currentTime = 0;
        while (f_currentTime < f_timeToShow)
        {
            f_currentTime += Time.deltaTime;
            foreach (tk2dSprite spr in list_sprites)
            {
                if (spr == null)
                {
                    continue;
                }
                // Set new alpha
                Color c = spr.color;
                // Alpha is elapsed time over duration; for example, 0.05 s into a 0.1 s fade gives
                // 0.5. A zero duration skips the loop and leaves the scene's alpha.
                c.a = f_currentTime / f_timeToShow;
                spr.color = c;
            }
            yield return null;
        }

        // Wait
        f_currentTime = f_timeInScreen;
        while (f_currentTime > 0)
        {
            f_currentTime -= Time.deltaTime;
            yield return null;
        }

        // Hide
        f_currentTime = f_timeToHide;
        while (f_currentTime > 0)
        {
            f_currentTime -= Time.deltaTime;
            foreach (tk2dSprite spr in list_sprites)
            {
                if (spr == null)
                {
                    continue;
                }
                // Set new alpha
                Color c = spr.color;
                // Remaining time counts down here, so alpha falls from about 1 toward 0.
                c.a = f_currentTime / f_timeToHide;
                spr.color = c;
            }
            yield return null;
        }

        SceneManager.LoadScene("Main");
        yield return null;
    }
}
