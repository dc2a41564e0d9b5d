/*
 * Decides whether a tk2d sprite animator may be told to play a named clip, and looks up sprite
 * definitions in a collection, returning null for a null collection or an empty name.
 */
using UnityEngine;

public class AuthorizeAnimation {
    public AuthorizeAnimation() {

    }

    /// <summary>
    /// Returns true when the animator has the named clip and either another clip is current or none
    /// is. Asking for the clip that is already current is allowed only when its frame index lies
    /// outside the clip's frames and lockedAnimation is false.
    /// </summary>
    static public bool AuthorizePlayAnimation(tk2dSpriteAnimator animator, string animationName, bool lockedAnimation) {
        bool b_authorizeAnimation = false;

        if (animator == null) return false;

        //Verifico se a animacao esta no clipe
        if (animator.CurrentClip != null) {
            if (animator.CurrentClip.name == animationName) {
                b_authorizeAnimation = false;

                //Verifico de a animacao esta fora do foco
                if (animator.CurrentFrame < 0 || animator.CurrentFrame >= animator.CurrentClip.frames.Length) {

                    //Verifico se o usuario deseja que a animacao seja travada
                    if (!lockedAnimation) {
                        b_authorizeAnimation = true;
                    }
                }
            } else {
                if (animator.GetClipIdByName(animationName) != -1) {
                    b_authorizeAnimation = true;
                }
            }
        } else {
            if (animator.GetClipIdByName(animationName) != -1) {
                b_authorizeAnimation = true;
            }
        }

        return b_authorizeAnimation;
    }

    static public tk2dSpriteDefinition GetSpriteDefinition(tk2dSpriteCollectionData data, string name) {
        if (data == null || string.IsNullOrEmpty(name))
            return null;

        return data.GetSpriteDefinition(name);
    }
}
