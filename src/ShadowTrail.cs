/*
 * Leaves a fading trail of copies of a target sprite by cycling through a fixed pool of
 * ShadowTrailSprite objects. While creation is allowed and the game is running, a countdown starts
 * one idle copy every f_timeBetweenShadowns seconds. When every copy is still fading, the first
 * non-null one is cut short and reused. Each copy returns to this object, its container, when it
 * finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShadowTrail : MonoBehaviour
{
    [Header("Setup")]
    public tk2dSprite spr_target;
    public List<ShadowTrailSprite> list_shadowns = new List<ShadowTrailSprite>();
    public float f_timeBetweenShadowns;
    public float f_startAlpha = 0.3f;
    public float f_shadowTime = 0.3f;
    public bool b_authorizeCreation = false;

    private float f_currentTime;

    void Start()
    {
        // Starting the timer full means the first copy appears one interval after creation is
        // switched on.
        f_currentTime = f_timeBetweenShadowns;

        //Atualiza o container
        for (int i = 0; i < list_shadowns.Count; i++)
        {
            if (list_shadowns[i] == null)
            {
                continue;
            }

            list_shadowns[i].SetContainer(this.gameObject);
        }
    }

    void Update()
    {
        //Sai caso nao haja autorizacao para gerar o efeito
        if (!b_authorizeCreation || GameController.IsPaused())
            return;

        //Sai caso esteja no menu
        if (GameController.Instance != null && GameController.Instance.GetGameState() == GameController.GAME_STATE.OUT_GAME)
            return;

        //Verifica se haja algum sprite havilitado para desenhar
        f_currentTime -= Time.deltaTime;

        // Pausing, the OUT_GAME state or switched-off creation freeze the countdown, because the
        // early returns above skip it.
        if (f_currentTime > 0.0f)
            return;

        f_currentTime = f_timeBetweenShadowns;

        bool b_done = false;
        for (int i = 0; i < list_shadowns.Count; i++)
        {
            if (list_shadowns[i] == null)
            {
                continue;
            }

            if (list_shadowns[i].GetShadowInAction())
            {
                continue;
            }

            //Faz a sobra aparecer
            list_shadowns[i].TurnOnShadow(spr_target, f_startAlpha, f_shadowTime);
            b_done = true;
            break;
        }

        if (b_done)
            return;

        //Caso todos estejam desenhando reseta o de menor ID
        for (int i = 0; i < list_shadowns.Count; i++)
        {
            if (list_shadowns[i] == null)
            {
                continue;
            }

            // Reset stops the running fade and reparents the copy before it is started again at
            // the target's current pose.
            list_shadowns[i].Reset();
            list_shadowns[i].TurnOnShadow(spr_target, f_startAlpha, f_shadowTime);
            break;
        }
    }

    public void TurnOnOffTrail(bool turnOn)
    {
        b_authorizeCreation = turnOn;
    }

}
