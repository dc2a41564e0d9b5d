/*
 * Tints a set of sprites grey while a tk2d UI button is held and back to white when it is lifted
 * or released, with both colours carrying the alpha from f_alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonChangeColor : MonoBehaviour {

    [Header("Setup")]
    public tk2dUIItem ui_button;
    public List<tk2dBaseSprite> list_sprite = new List<tk2dBaseSprite>();
    public float f_alpha = 1.0f;

    private Color color_up = Color.white;
    private Color color_down = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// ui_button must be assigned before Start because the handlers are attached here; the closing
    /// call gives the sprites their released colour from the first frame.
    /// </summary>
    void Start() {
        //Atualiza o alpa
        color_up.a = f_alpha;
        color_down.a = f_alpha;

        //Ouve os eventos do botao do UI
        ui_button.OnDown += OnDown;
        ui_button.OnUp += OnRelease;
        ui_button.OnRelease += OnRelease;

        //Define a cor do botao no release
        OnRelease();
    }

    void OnDown() {
        if (list_sprite == null)
            return;

        for (int i = 0; i < list_sprite.Count; i++) {
            if (list_sprite[i] == null)
                return;

            list_sprite[i].color = color_down;
        }
    }

    void OnRelease() {
        for (int i = 0; i < list_sprite.Count; i++) {
            if (list_sprite[i] == null)
                return;

            list_sprite[i].color = color_up;
        }
    }
}
