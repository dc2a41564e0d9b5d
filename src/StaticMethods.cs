using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shared helpers: the screen fades that every menu and the HUD run, and a layer check.
/// </summary>
public static class StaticMethods
{
    // -----------------------------------------------------

    /// <summary>
    /// One running fade: its sprite and the game time at which it should end.
    /// </summary>
    private class FadeRecord
    {
        public tk2dSprite spr_sprite;
        public float f_endTime;
    }

    private static List<FadeRecord> list_fades = new List<FadeRecord>();

    // -----------------------------------------------------

    /// <summary>
    /// Shows the sprite and takes its alpha from fromAlpha to toAlpha over time seconds.
    /// </summary>
    public static IEnumerator QuickFadeInScreen(tk2dSprite sprite, float time, float fromAlpha, float toAlpha)
    {
        return Fade(sprite, time, fromAlpha, toAlpha, false);
    }

    /// <summary>
    /// Same as QuickFadeInScreen, but the sprite is hidden once the fade ends.
    /// </summary>
    public static IEnumerator QuickFadeOutScreen(tk2dSprite sprite, float time, float fromAlpha, float toAlpha)
    {
        return Fade(sprite, time, fromAlpha, toAlpha, true);
    }

    /// <summary>
    /// A fade counts while its sprite is alive and its planned end is not reached, so a fade whose
    /// coroutine was stopped half way stops counting on its own.
    /// </summary>
    public static bool InFade()
    {
        bool b_inFade = false;

        // Going backwards lets stale records be dropped on the way.
        for (int i = list_fades.Count - 1; i >= 0; i--)
        {
            FadeRecord record = list_fades[i];
            if (record.spr_sprite != null && Time.time < record.f_endTime)
            {
                b_inFade = true;
            }
            else
            {
                list_fades.RemoveAt(i);
            }
        }

        return b_inFade;
    }

    public static bool CheckGameObjectLayer(GameObject go, LayerMask mask)
    {
        return (mask.value & (1 << go.layer)) != 0;
    }

    // -----------------------------------------------------

    private static IEnumerator Fade(tk2dSprite sprite, float time, float fromAlpha, float toAlpha, bool hideAtEnd)
    {
        if (sprite == null)
        {
            yield break;
        }

        sprite.gameObject.SetActive(true);
        SetAlpha(sprite, fromAlpha);

        FadeRecord record = new FadeRecord();
        record.spr_sprite = sprite;
        record.f_endTime = Time.time + time;
        list_fades.Add(record);

        // The first step comes on the next frame, so fromAlpha shows for one frame.
        float f_elapsed = 0f;
        while (f_elapsed < time)
        {
            yield return null;

            // The sprite went with its scene: nothing is left to fade.
            if (sprite == null)
            {
                list_fades.Remove(record);
                yield break;
            }

            f_elapsed += Time.deltaTime;
            SetAlpha(sprite, fromAlpha + (toAlpha - fromAlpha) * Mathf.Clamp(f_elapsed / time, 0f, 1f));
            record.f_endTime = Time.time + (time - f_elapsed);
        }

        SetAlpha(sprite, toAlpha);
        list_fades.Remove(record);

        if (hideAtEnd)
        {
            sprite.gameObject.SetActive(false);
        }
    }

    private static void SetAlpha(tk2dSprite sprite, float alpha)
    {
        Color c = sprite.color;
        sprite.color = new Color(c.r, c.g, c.b, alpha);
    }
}
