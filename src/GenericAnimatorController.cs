using UnityEngine;

/// <summary>
/// Base of the player and enemy animator controllers: plays clips on anim_animator and passes its
/// completion and frame events on through ANIMATION_COMPLETED and ANIMATION_TRIGGER.
/// </summary>
public class GenericAnimatorController : MonoBehaviour
{
    [Header("Generic Setup")]
    public tk2dSpriteAnimator anim_animator;
    public GameObject go_flipWithSprite;
    public ParticleSystem particle_death;

    // Facing right is no turn; facing left is a half turn about y.
    protected Quaternion q_right = Quaternion.Euler(0f, 0f, 0f);
    protected Quaternion q_left = Quaternion.Euler(0f, 180f, 0f);

    /// <summary>
    /// Raised when a clip ends. Player and Enemy add their handlers in their own Start, so these
    /// are never reset here.
    /// </summary>
    public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> ANIMATION_COMPLETED;

    /// <summary>
    /// Raised on a clip frame that has an event ("Attack", "Shoot"), with that frame's index.
    /// </summary>
    public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> ANIMATION_TRIGGER;

    public virtual void Start()
    {
        if (anim_animator == null)
        {
            return;
        }

        anim_animator.AnimationCompleted += AnimationCompleted;
        anim_animator.AnimationEventTriggered += AnimationEventTriggered;
    }

    public virtual void UpdateAnimations()
    {
    }

    protected virtual void ChangePlayerOrientation()
    {
    }

    /// <summary>
    /// Subclasses also call it with nulls when they see the last clip has completed.
    /// </summary>
    protected void AnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        if (ANIMATION_COMPLETED != null)
        {
            ANIMATION_COMPLETED(animator, clip);
        }
    }

    /// <summary>
    /// Plays the clip from its first frame when AuthorizeAnimation allows it; force plays it anyway.
    /// </summary>
    protected void PlayAnimation(string clipName, bool locked, bool force = false)
    {
        if (anim_animator == null)
        {
            return;
        }

        if (force || AuthorizeAnimation.AuthorizePlayAnimation(anim_animator, clipName, locked))
        {
            anim_animator.PlayFromFrame(clipName, 0);
        }
    }

    public void PlayDeathParticles()
    {
        if (particle_death != null)
        {
            particle_death.Play();
        }
    }

    public tk2dBaseSprite GetSprite()
    {
        return anim_animator.Sprite;
    }

    private void AnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frame)
    {
        if (ANIMATION_TRIGGER != null)
        {
            ANIMATION_TRIGGER(animator, clip, frame);
        }
    }
}
