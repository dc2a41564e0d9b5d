/*
 * Turns device shakes into a polarity switch on the game controller, or into closing the shake
 * tutorial while that tutorial has the game paused. Each frame it low-pass filters the
 * accelerometer and treats a large gap between the raw and filtered readings as a shake. After a
 * switch, a cooldown blocks new shakes. ShakeAction checks the same cooldown as Update, so it also
 * covers calls from outside.
 */
using UnityEngine;

public class DetectShake : MonoBehaviour {

    public GameController controller_gameController;

    //Calibration constant
    private float lowPassFilterFactor;
    private float accelerometerUpdateInterval = 1.0f / 60.0f;
    private float lowPassKernelWidthInSeconds = 1.0f;
    private float shakeDetectionThreshold = 1.25f;

    private Vector3 lowPassValue;
    private float f_currentIgnoreShakeTime;
    public float f_ignoreShakeTime = 0.25f;

    void Start() {
        // With the defaults this is (1/60)/1, about 0.0167, so the filtered value moves under 2
        // percent toward each new sample and follows only slow changes such as tilt.
        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
        // The threshold is squared once here so it can be compared with sqrMagnitude; 1.25 becomes
        // 1.5625, which is the same test as a delta magnitude of at least 1.25 without taking a
        // square root.
        shakeDetectionThreshold *= shakeDetectionThreshold;
        lowPassValue = Input.acceleration;

        if(controller_gameController == null)
            controller_gameController = GameObject.FindObjectOfType<GameController>();
    }

    void Update() {
        if (controller_gameController == null)
            return;

        //Checa se a tutorial eh do shake
        bool b_tutorialShake = false;
        if (GameController.IsPaused()) {
            if (controller_gameController.gameHud_hud.tutorial_tutorialContent.GetCurrentTutorialStep() == TutorialContent.TUTORIAL_STEP.SHAKE ||
                 controller_gameController.gameHud_hud.tutorial_tutorialContent.GetCurrentTutorialStep() == TutorialContent.TUTORIAL_STEP.SHAKE_KILL) {

                Vector3 acceleration = Input.acceleration;
                lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);

                //CHECA MOTION 
                Vector3 deltaAcceleration = acceleration - lowPassValue;
                if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold) {
                    ShakeAction();
                }

                b_tutorialShake = true;
            }
        }

        //Sai caso o jogo esteja pausado
        if (!b_tutorialShake && (GameController.IsPaused() || StaticMethods.InFade())) return;

        // During the cooldown this block takes no samples, so the filtered value keeps its last
        // reading until the countdown ends.
        if (f_currentIgnoreShakeTime > 0.0f) {
            f_currentIgnoreShakeTime -= Time.deltaTime;
        } else {
            f_currentIgnoreShakeTime = 0.0f;

            //Checa o shake
            Vector3 acceleration = Input.acceleration;
            lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);

            //CHECA MOTION 
            Vector3 deltaAcceleration = acceleration - lowPassValue;
            if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold) {
                ShakeAction();
            }
        }
    }

    public void ShakeAction() {
        if (controller_gameController == null)
            return;

        //Checa se a tutorial eh do shake
        if (GameController.IsPaused()) {
            if (controller_gameController.gameHud_hud.tutorial_tutorialContent.GetCurrentTutorialStep() == TutorialContent.TUTORIAL_STEP.SHAKE ||
                 controller_gameController.gameHud_hud.tutorial_tutorialContent.GetCurrentTutorialStep() == TutorialContent.TUTORIAL_STEP.SHAKE_KILL) {
                controller_gameController.gameHud_hud.CloseTutorial();
                return;
            }
        }

        //Sai caso o jogo esteja pausado, fazendo um fade ou esteja no intervalo do botao
        if (GameController.IsPaused() || StaticMethods.InFade() || f_currentIgnoreShakeTime > 0.0f)
            return;

        controller_gameController.SwithPolarity();
        
        // Starts the cooldown, 0.25 seconds by default, which Update counts down before it reads
        // the accelerometer again.
        f_currentIgnoreShakeTime = f_ignoreShakeTime;
    }
}
