using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays the music and the sound effects. The one sound object lives on across scene loads and is
/// reached through Instance.
/// </summary>
public class SoundController : MonoBehaviour
{
    // -----------------------------------------------------

    public enum BGM
    {
        TITLE             = 0,
        GAMEPLAY          = 1
    }

    public enum SFX
    {
        ENEMY_SLASH       = 0,
        ENEMY_BAZUKA      = 1,
        ENEMY_DEATH       = 2,
        TURN_FIRE         = 3,
        TURN_ICE          = 4,
        S_NOTE            = 5,
        A_NOTE            = 6,
        B_NOTE            = 7,
        TUTORIAL_SHOW     = 8,
        PLAYER_STOMP      = 9,
        PLAYER_DASH       = 10,
        PLAYER_UPPER      = 11,
        PLAYER_HIT        = 12,
        PLAYER_DEATH      = 13,
        COIN              = 14
    }

    // -----------------------------------------------------

    public static SoundController Instance;

    [Header("Sources")]

    public AudioSource audio_bgm;

    public AudioSource audio_sfx;

    [Header("Clips")]

    /// <summary>
    /// Indexed by (int)BGM.
    /// </summary>
    public List<AudioClip> list_bgm = new List<AudioClip>();

    /// <summary>
    /// Indexed by (int)SFX.
    /// </summary>
    public List<AudioClip> list_sfx = new List<AudioClip>();

    public AudioClip clip_button;

    [Header("Fade")]

    public float f_fadeOutTime = 1f;

    // -----------------------------------------------------

    void Awake()
    {
        // Only the first scene makes the sound object, so there is no duplicate to check for.
        Instance = this;
        DontDestroyOnLoad(this);
        UpdateEnables();
    }

    // -----------------------------------------------------

    /// <summary>
    /// The same track already playing goes on without a restart; a fade-out is cancelled either way.
    /// </summary>
    public void PlayBgm(BGM bgm)
    {
        AudioClip clip = GetClip(list_bgm, (int)bgm);
        if (audio_bgm == null || clip == null)
        {
            return;
        }

        // The fade-out is the only coroutine this object runs.
        StopAllCoroutines();
        audio_bgm.volume = 1f;
        audio_bgm.loop = true;

        if (audio_bgm.clip == clip && audio_bgm.isPlaying)
        {
            return;
        }

        audio_bgm.clip = clip;
        audio_bgm.Play();
    }

    public void PlaySFX(SFX sfx)
    {
        PlayOnce(GetClip(list_sfx, (int)sfx));
    }

    public void PlayBtn()
    {
        PlayOnce(clip_button);
    }

    public void FadeOutBgm()
    {
        if (audio_bgm == null || !audio_bgm.isPlaying)
        {
            return;
        }

        StopAllCoroutines();
        StartCoroutine(FadeOutBgmCoroutine());
    }

    /// <summary>
    /// Reads the saved switches; Save calls it when one changes.
    /// </summary>
    public void UpdateEnables()
    {
        if (audio_bgm != null)
        {
            audio_bgm.mute = !Save.GetBGMEnable();
        }
        if (audio_sfx != null)
        {
            audio_sfx.mute = !Save.GetSFXEnable();
        }
    }

    // -----------------------------------------------------

    /// <summary>
    /// Brings the music down to silence over f_fadeOutTime, then stops it and puts the volume back,
    /// so the next screen starts its own track at full volume.
    /// </summary>
    IEnumerator FadeOutBgmCoroutine()
    {
        float f_startVolume = audio_bgm.volume;
        float f_elapsed = 0f;
        while (f_elapsed < f_fadeOutTime)
        {
            yield return null;
            f_elapsed += Time.deltaTime;
            audio_bgm.volume = f_startVolume * (1f - Mathf.Clamp(f_elapsed / f_fadeOutTime, 0f, 1f));
        }

        audio_bgm.Stop();
        audio_bgm.volume = 1f;
    }

    private void PlayOnce(AudioClip clip)
    {
        if (audio_sfx == null || clip == null)
        {
            return;
        }

        audio_sfx.loop = false;
        audio_sfx.clip = clip;
        audio_sfx.Play();
    }

    private AudioClip GetClip(List<AudioClip> list, int index)
    {
        if (list == null || index < 0 || index >= list.Count)
        {
            return null;
        }
        return list[index];
    }
}
