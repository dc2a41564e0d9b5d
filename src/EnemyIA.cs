/*
 * Base input for enemy AI. Start finds the camera and the player if they are not already set.
 * TestStartIA reports whether the AI should begin, either because it is forced or once the camera
 * check with the left and right margins finds the enemy inside. Enemy calls EnableInput or
 * DisableInput and ResetCheck on reset and death.
 */
using UnityEngine;

public class EnemyIA : BaseInput
{
    [Header("Basic Setup")]
    public Enemy enemy_myMaster;

    protected Player player_target;
    protected GameplayCamera cam_camera;

    [Header("Start IA Check")]
    public bool b_forceStart;
    public float f_leftMarginToStart;
    public float f_rightMarginToStart;


    public virtual void Start()
    {
        if(cam_camera == null)
        {
            cam_camera = FindObjectOfType<GameplayCamera>();
        }

        if(player_target == null)
        {
            player_target = FindObjectOfType<Player>();
        }
    }

    public virtual void StartIA()
    {

    }

    public override void CustomUpdate()
    {
    }

    public virtual void ResetCheck()
    {
    }

    protected virtual bool TestStartIA()
    {
        bool returnStatement = false;

        if(b_forceStart)
        {
            returnStatement = true;
        }
        else if(cam_camera != null && cam_camera.CheckObjecInside(enemy_myMaster.GetPosition(), f_leftMarginToStart, f_rightMarginToStart))
        {
            returnStatement = true;
        }

        return returnStatement;
    }
}
