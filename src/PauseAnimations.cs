/*
 * Mirrors GameController's pause state onto the attached tk2d sprite animator every frame, and
 * does nothing when no animator is found.
 */
using UnityEngine;

public class PauseAnimations : MonoBehaviour {

    private tk2dSpriteAnimator sprAnim_animator;

    void Start() {
        sprAnim_animator = this.GetComponent<tk2dSpriteAnimator>();
    }

    void Update() {
        if (sprAnim_animator == null)
            return;

        sprAnim_animator.Paused = GameController.IsPaused();
    }

}
