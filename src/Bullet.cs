/*
 * Moves a pooled projectile fired by an Enemy and returns it to that enemy's bullet container.
 * ActivateBullet detaches the bullet, places it and turns on its colliders and sprite. Update then
 * moves it each frame along its facing and counts down its lifetime. A hit reported by either
 * BulletCollider, or the lifetime running out, calls DestroyBullet, which hides the sprite, swaps
 * the particle effects and starts a second countdown. When that countdown ends, or the game leaves
 * play or resets, ResetToContent hides the bullet and parents it back under its master's
 * go_bulletContent.
 */
using UnityEngine;

public class Bullet : DynamicObject
{
    [Header("Setup")]
    public float f_xSpeed;
    public float f_ySpeed;

    [Header("Colliders")]
    public BulletCollider col_body;
    public BulletCollider col_hit;

    /// <summary>
    /// Both durations are counted down by GetFrameTime each unpaused frame.
    /// </summary>
    public float f_lifeTime;
    public float f_timeToDestroyAfterHit;

    [Header("Animations")] 
    public ParticleSystem particle_go;
    public ParticleSystem particle_hit;
    public tk2dSpriteAnimator anim_animator;
    public GameObject go_flipObj;

    private float f_currentLifeTime;
    private float f_currentTimeToDestroy;

    /// <summary>
    /// True from the moment of impact until the bullet returns to the pool. Update then only runs
    /// the removal countdown.
    /// </summary>
    private bool b_destroyed;
    /// <summary>
    /// Set only by ActivateBullet. ResetToContent needs it, and Update reaches ResetToContent only
    /// after b_inAction is true, which happens only after activation.
    /// </summary>
    private Enemy enemy_myMaster;
    private bool b_inAction = false;

    private Color color_particles = Color.white;

    /// <summary>
    /// The same two handlers serve both colliders, so a hit on the body or on the hit collider ends
    /// the bullet in the same way.
    /// </summary>
    void Start()
    {
        col_body.RECEIVE_HIT += this.ReceiveHit;
        col_body.CONFIRM_HIT += this.ConfirmHit;
        col_hit.RECEIVE_HIT += this.ReceiveHit;
        col_hit.CONFIRM_HIT += this.ConfirmHit;

        this.f_currentLifeTime = this.f_lifeTime;
    }

    void Update()
    {
        // Pooled bullets stay idle until ActivateBullet sets b_inAction.
        if (!this.b_inAction)
        {
            return;
        }

        // Returning early freezes both countdowns and movement while the game is paused.
        if (GameController.IsPaused())
        {
            return;
        }

        if (GameController.Instance != null)
        {
            // Leaving the game sends the bullet straight back to its container, even in
            // mid-flight.
            if (GameController.Instance.GetGameState() == GameController.GAME_STATE.OUT_GAME)
            {
                this.ResetToContent();
                return;
            }
        }

        if (GameController.MakeReset())
        {
            this.ResetToContent();
            return;
        }

        if (!this.b_destroyed)
        {
            // Only the horizontal speed is mirrored. For example, f_xSpeed 5 facing left gives an
            // x velocity of -5, while f_ySpeed keeps its sign.
            float f_orientionAux = 0f;
            if (this.OrientationIsRight)
            {
                f_orientionAux = 1f;
            }
            else
            {
                f_orientionAux = -1f;
            }

            this.SetCurrentXVelocity(this.f_xSpeed * f_orientionAux);
            this.SetCurrentYVelocity(this.f_ySpeed);

            // Translate works in the object's own axes. ChangeOrientation rotates only child
            // objects, so the sign of the velocity alone sets the direction.
            this.transform.Translate(this.GetCurrentVelocity() * this.GetFrameTime() * GlobalInfo.C_f_worldScale);
            this.ChangeOrientation();

            // Example: f_lifeTime 2 with a frame time of 0.02 lasts 100 frames before
            // DestroyBullet.
            this.f_currentLifeTime -= this.GetFrameTime();
            if (this.f_currentLifeTime <= 0f)
            {
                this.DestroyBullet();
            }
        }
        else
        {
            // The colliders are switched off on every frame of the removal countdown, so nothing
            // can re-enable them before the reset.
            if (this.col_body != null)
            {
                this.col_body.gameObject.SetActive(false);
            }

            if (this.col_hit != null)
            {
                this.col_hit.gameObject.SetActive(false);
            }

            this.f_currentTimeToDestroy -= this.GetFrameTime();
            if (this.f_currentTimeToDestroy <= 0f)
            {
                this.ResetToContent();
            }
        }
    }

    /// <summary>
    /// The b_destroyed guard keeps a second hit during the removal countdown from restarting the
    /// timer or replaying the hit particles.
    /// </summary>
    void ReceiveHit(GameObject other)
    {
        if (this.b_destroyed)
        {
            return;
        }

        this.DestroyBullet();
    }

    void ConfirmHit(GameObject other)
    {
        if (this.b_destroyed)
        {
            return;
        }

        this.DestroyBullet();
    }

    /// <summary>
    /// Starts the removal countdown from f_timeToDestroyAfterHit. The trail particles stop while
    /// the hit particles play during that time.
    /// </summary>
    void DestroyBullet()
    {
        this.b_destroyed = true;
        if (this.col_body != null)
        {
            this.col_body.gameObject.SetActive(false);
        }

        if (this.col_hit != null)
        {
            this.col_hit.gameObject.SetActive(false);
        }

        this.f_currentTimeToDestroy = this.f_timeToDestroyAfterHit;

        if (this.anim_animator != null)
        {
            this.anim_animator.gameObject.SetActive(false);
        }

        if (this.particle_go != null)
        {
            this.particle_go.Stop();
        }

        if (this.particle_hit != null)
        {
            this.particle_hit.Play();
        }
    }

    private void ChangeOrientation()
    {

        // The sprite and go_flipObj are turned 0 or 180 degrees about Y for right or left facing,
        // and their X and Z rotation is kept.
        float f_auxRotery = 0f;
        if (!this.OrientationIsRight)
        {
            f_auxRotery = 180f;
        }

        this.anim_animator.transform.localRotation = Quaternion.Euler(
                this.anim_animator.transform.localRotation.eulerAngles.x,
                f_auxRotery,
                this.anim_animator.transform.localRotation.eulerAngles.z
            );
        // Forces the sprite's local X to zero so the flip does not shift it away from the bullet's
        // origin.
        this.anim_animator.transform.localPosition = new Vector3(
            0f,
            this.anim_animator.transform.localPosition.y,
            this.anim_animator.transform.localPosition.z
            );

        this.go_flipObj.transform.localRotation = Quaternion.Euler(
            this.go_flipObj.transform.localRotation.eulerAngles.x,
            f_auxRotery,
            this.go_flipObj.transform.localRotation.eulerAngles.z
        );
    }

    /// <summary>
    /// Setting the parent to null after placing the bullet keeps its world position. Lifetime and
    /// colliders are reset so a reused bullet starts fresh.
    /// </summary>
    public void ActivateBullet(Enemy master, Vector3 position, bool orientation)
    {
        this.b_destroyed = false;
        this.b_inAction = true;
        this.enemy_myMaster = master;
        this.ForceOrientation(orientation);
        this.gameObject.SetActive(true);
        this.transform.position = position;
        this.transform.parent = null;
        this.f_currentLifeTime = this.f_lifeTime;
        if (this.col_body != null)
        {
            this.col_body.gameObject.SetActive(true);
        }

        if (this.col_hit != null)
        {
            this.col_hit.gameObject.SetActive(true);
        }

        if (this.anim_animator != null)
        {
            this.anim_animator.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears both flags so the bullet can be activated again. It rests at the container's origin.
    /// </summary>
    private void ResetToContent()
    {
        this.b_destroyed = false;
        this.b_inAction = false;
        this.gameObject.SetActive(false);
        this.transform.parent = this.enemy_myMaster.go_bulletContent.transform;
        this.transform.localPosition = Vector3.zero;
    }

    public bool GetInAction()
    {
        return this.b_inAction;
    }
}
