/*
 * Shows one tutorial step on the in-game HUD the first time the player moves right of this
 * object's x position, then stays silent. When GameController.MakeReset() returns true after the
 * trigger has fired, it rearms so the step can show again.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {

    [Header("Setup")]
    public TutorialContent.TUTORIAL_STEP enum_step;
    public Player player_target;
    public InGameHUD hud_inGame;

    private bool b_triggered;
    private bool b_makeReset;

	// Use this for initialization
	void Start () {
        if (hud_inGame == null)
            hud_inGame = GameObject.FindObjectOfType<InGameHUD>();

        if (player_target == null)
            player_target = GameObject.FindObjectOfType<Player>();
	}

    void LateUpdate() {
        if (GameController.MakeReset() && b_makeReset) {
            Reset();
        }

        if (hud_inGame == null || player_target == null || b_triggered)
            return;

        if (player_target.transform.position.x > this.transform.position.x) {
            b_triggered = true;
            b_makeReset = true;

            hud_inGame.ShowTutorial(enum_step);
        }
    }

    public void Reset() {
        b_triggered = false;
        b_makeReset = false;
    }
}
