using UnityEngine;

/// <summary>
/// Pulses the three clipped bars back and forth between white and color_targetColor while the
/// effect is enabled. Only RGB is changed; alpha is left as it is.
/// </summary>
public class FullBar : MonoBehaviour
{
    public GameObject go_content;

    public tk2dClippedSprite cliped_bar1;
    public tk2dClippedSprite cliped_bar2;
    public tk2dClippedSprite cliped_bar3;

    private bool b_enable;
    private float f_pulseTime = 0.5f;
    private float f_factor;

    private Vector3 v3_originalColor;   //white
    private Vector3 v3_startColor;
    private Vector3 v3_targetColor;
    private Vector3 v3_currentColor;

    [Header("Setup")]
    public Color color_targetColor = Color.red;

    private Color color_currentColor = Color.white;

    // Use this for initialization
    void Start ()
    {
        v3_originalColor = new Vector3(1, 1, 1);
        v3_startColor = v3_originalColor;
        // The target is copied once in Start and again in EnableEffect, so changes to
        // color_targetColor only apply after the next enable.
        v3_targetColor.x = color_targetColor.r;
        v3_targetColor.y = color_targetColor.g;
        v3_targetColor.z = color_targetColor.b;

        go_content.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!b_enable)
            return;

        // The rate is the inverse of the pulse time. With 0.5 s, the factor grows by 2 per second,
        // so one leg from white to the target takes half a second.
        float f_tempPulseTime = 1f / f_pulseTime;

        f_factor += f_tempPulseTime * Time.deltaTime;
        v3_currentColor = Vector3.Lerp(v3_startColor, v3_targetColor, f_factor);
        // When a leg finishes, the endpoints swap and the factor restarts at zero, which makes the
        // colour go back and forth instead of jumping back to white. A large frame step can push
        // the factor past 1; Lerp clamps it, so that frame shows the exact endpoint.
        if (f_factor >= 1.0f)
        {
            f_factor = 0f;
            Vector3 temp = v3_startColor;
            v3_startColor = v3_targetColor;
            v3_targetColor = temp;
        }

        color_currentColor.r = v3_currentColor.x;
        color_currentColor.g = v3_currentColor.y;
        color_currentColor.b = v3_currentColor.z;

        cliped_bar1.color = color_currentColor;
        cliped_bar2.color = color_currentColor;
        cliped_bar3.color = color_currentColor;
    }

    public void EnableEffect (bool enable)
    {
        b_enable = enable;
        go_content.SetActive(enable);

        // Each call restarts the pulse from white and paints the bars straight away, so the bars
        // are left white when the effect is turned off, and no colour left over from an earlier run
        // appears for a frame when it is turned on.
        //reset everything
        f_factor = 0f;
        v3_startColor = v3_originalColor;
        v3_targetColor.x = color_targetColor.r;
        v3_targetColor.y = color_targetColor.g;
        v3_targetColor.z = color_targetColor.b;

        color_currentColor.r = v3_originalColor.x;
        color_currentColor.g = v3_originalColor.y;
        color_currentColor.b = v3_originalColor.z;

        cliped_bar1.color = color_currentColor;
        cliped_bar2.color = color_currentColor;
        cliped_bar3.color = color_currentColor;
    }

    public bool IsEnabled()
    {
        return b_enable;
    }
}
