/*
 * Moves a background layer against a given speed, scaled separately on each axis, and can snap it
 * back to its start position. Once its own limit marker passes left of a target marker, it wraps
 * to a followed layer's reference point.
 */
using UnityEngine;

public class ParallaxElement : MonoBehaviour {
    [Header("Setup")]
    public GameObject go_myLimit;
    public GameObject go_targetLimit;

    [Header("Follow")]
    public ParallaxElement pe_follow;
    public GameObject go_followRef;

    public float f_speedX = 1.0f;
    public float f_speedY = 1.0f;

    private Vector3 v3_startPosition;

	void Start () {
        v3_startPosition = this.transform.position;
	}

    public void Restart() {
        this.transform.position = v3_startPosition;
    }

    public void UpdatePosition(Vector3 speed) {
        this.transform.position += new Vector3(-speed.x * f_speedX, -speed.y * f_speedY, 0.0f);
    }

    public void CheckLimits() {
        if (go_myLimit.transform.position.x < go_targetLimit.transform.position.x) {
            this.transform.position = pe_follow.go_followRef.transform.position;
        }
    }
}
