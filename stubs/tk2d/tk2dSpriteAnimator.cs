// Stand-in for the 2D Toolkit sprite library (not available here): clips played by time, each frame setting its
// sprite, frame events raised on entering their frame, and the completion of a clip that plays once.
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
    internal tk2dSpriteCollectionData spriteCollection;
    internal int spriteId;

    public string eventInfo { get; internal set; } = string.Empty;
}

public class tk2dSpriteAnimationClip
{
    /// <summary>
    /// Only Loop and Once exist in this stub; 2D Toolkit's clips also offer ping-pong, random,
    /// looped-section and single-frame wrap modes.
    /// </summary>
    internal enum WrapMode
    {
        Loop,
        Once
    }

    internal float fps = 10f;
    internal WrapMode wrapMode = WrapMode.Loop;

    public string name { get; internal set; }

    public tk2dSpriteAnimationFrame[] frames { get; internal set; } = new tk2dSpriteAnimationFrame[0];

    public tk2dSpriteAnimationFrame GetFrame(int frame)
    {
        return frames[frame];
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    internal tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
    internal int defaultClipId;

    public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    private tk2dSpriteAnimationClip clip_current;
    private float f_clipTime;
    private int i_frame;

    public tk2dSpriteAnimationClip CurrentClip { get { return clip_current; } }

    /// <summary>
    /// Past the last frame once a clip that plays once has ended.
    /// </summary>
    public int CurrentFrame
    {
        get
        {
            if (clip_current == null || clip_current.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once)
                return i_frame;
            return i_frame % clip_current.frames.Length;
        }
    }

    public bool Playing { get; private set; }

    public bool Paused { get; set; }

    public bool DidLastAnimationCompleted { get; private set; }

    public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }

    public void Play()
    {
        tk2dSpriteAnimationClip clip = clip_current;
        if (clip == null && defaultClipId >= 0 && defaultClipId < clips.Length)
            clip = clips[defaultClipId];
        PlayFromFrame(clip, 0);
    }

    public void PlayFromFrame(string name, int frame)
    {
        PlayFromFrame(GetClipByName(name), frame);
    }

    public void PlayFromFrame(tk2dSpriteAnimationClip clip, int frame)
    {
        if (clip == null || clip.frames.Length == 0)
            return;
        clip_current = clip;
        f_clipTime = frame;
        Playing = true;
        DidLastAnimationCompleted = false;
        EnterFrame(frame);
    }

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        int id = GetClipIdByName(name);
        return id < 0 ? null : clips[id];
    }

    public int GetClipIdByName(string name)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == name)
                return i;
        }
        return -1;
    }

    void Update()
    {
        if (!Playing || Paused || clip_current == null)
            return;
        tk2dSpriteAnimationClip clip = clip_current;
        f_clipTime += Time.deltaTime * clip.fps;
        int target = (int)f_clipTime;
        while (i_frame < target && clip_current == clip && Playing)
        {
            int next = i_frame + 1;
            if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && next >= clip.frames.Length)
            {
                i_frame = clip.frames.Length;
                Playing = false;
                DidLastAnimationCompleted = true;
                if (AnimationCompleted != null)
                    AnimationCompleted(this, clip);
                return;
            }
            EnterFrame(next);
        }
    }

    private void EnterFrame(int frame)
    {
        i_frame = frame;
        tk2dSpriteAnimationFrame data = clip_current.frames[frame % clip_current.frames.Length];
        if (Sprite != null && data.spriteCollection != null)
            Sprite.SetSprite(data.spriteCollection, data.spriteId);
        // This stub raises the event for any frame whose eventInfo is non-empty, while in 2D
        // Toolkit a frame's triggerEvent flag decides whether its event fires.
        if (!string.IsNullOrEmpty(data.eventInfo) && AnimationEventTriggered != null)
            AnimationEventTriggered(this, clip_current, frame % clip_current.frames.Length);
    }
}
