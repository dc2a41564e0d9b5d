/*
 * One reusable shadow copy: it snapshots a sprite's frame, rotation and position, fades out in
 * world space, then hides itself under its container. b_inAction tells ShadowTrail whether the
 * copy is still fading.
 */
using UnityEngine;
using System.Collections;

public class ShadowTrailSprite : MonoBehaviour {
    public tk2dSprite spr_sprite;
    public GameObject go_container;

    private bool b_inAction;

    public void SetContainer(GameObject container) {
        go_container = container;
    }

    public void TurnOnShadow(tk2dSprite sprBase, float starAlpha, float time) {
        if (spr_sprite == null || sprBase == null)
            return;

        spr_sprite.gameObject.SetActive(true);

        StartCoroutine(Shadow(sprBase, starAlpha, time));
    }

    IEnumerator Shadow(tk2dSprite sprBase, float startAlpha, float time) {
        b_inAction = true;

        // Unparenting keeps the copy where it was placed while the target or the container moves
        // on.
        spr_sprite.transform.parent = null;
        spr_sprite.transform.rotation = sprBase.transform.rotation;
        spr_sprite.transform.position = sprBase.transform.position;
        spr_sprite.gameObject.SetActive(true);
        spr_sprite.SetSprite(sprBase.Collection, sprBase.spriteId);

        //Calculo do fade
        float fadeFactor = 1.0f / time;

        //Faz o fade
        float alpha = startAlpha;
        while (alpha > 0.0f) {
            // While the game is paused the alpha is frozen, so the fade resumes where it stopped.
            while (GameController.IsPaused())
                yield return null;

            spr_sprite.color = new Color(spr_sprite.color.r, spr_sprite.color.g, spr_sprite.color.b, alpha);
            alpha -= fadeFactor * Time.deltaTime;
            yield return null;
        }
        
        spr_sprite.gameObject.SetActive(false);
        spr_sprite.transform.parent = go_container.transform;

        b_inAction = false;
    }

    public void Reset() {
        if (spr_sprite == null)
            return;

        StopAllCoroutines();
        spr_sprite.gameObject.SetActive(false);
        spr_sprite.transform.parent = go_container.transform;
        b_inAction = false;
    }

    public bool GetShadowInAction() {
        return b_inAction;
    }
}
