using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes its own transform, a child of the camera, so the camera's follow code doesn't undo it.
/// </summary>
public class Screenshake : MonoBehaviour
{
    [Header("Setup")]
    public float f_amplitude = 0.1f;
    public float f_shakeTime = 0.3f;

    private bool b_shaking;
    private float f_currentShakeTime;
    private Vector3 v3_startPosition;

    // -----------------------------------------------------

    /// <summary>
    /// A shake during a shake only restarts the time; the start position is kept.
    /// </summary>
    public void Shake()
    {
        f_currentShakeTime = f_shakeTime;

        if (b_shaking)
        {
            return;
        }

        b_shaking = true;
        v3_startPosition = this.transform.localPosition;

        StartCoroutine(ShakeCoroutine());
    }

    private IEnumerator ShakeCoroutine()
    {
        float f_side = 1f;

        while (f_currentShakeTime > 0f)
        {
            // The shake holds its offset while paused, as the other effects do.
            while (GameController.IsPaused())
                yield return null;

            // up and down around the start position, alternating each frame
            this.transform.localPosition = v3_startPosition + new Vector3(0f, f_side * f_amplitude, 0f);
            f_side = -f_side;

            yield return null;

            f_currentShakeTime -= Time.deltaTime;
        }

        this.transform.localPosition = v3_startPosition;
        b_shaking = false;
    }
}
