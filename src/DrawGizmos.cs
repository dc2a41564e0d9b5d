/*
 * Draws one editor gizmo at the target object's position, with the shape chosen by enum_type and
 * drawn using color_color and f_size. Nothing is drawn when no target is set.
 */
using UnityEngine;

public class DrawGizmos : MonoBehaviour {

    public GameObject go_target;
    public GIZMO_TYPE enum_type;
    /// <summary>
    /// Radius for the sphere shapes, edge length for the cube shapes and half the arm length for
    /// the cross.
    /// </summary>
    public float f_size;
    public Color color_color;

    void OnDrawGizmos() {
        if (go_target == null)
            return;

        switch (enum_type) {
            case GIZMO_TYPE.SPHERE:
                Gizmos.color = color_color;
                Gizmos.DrawSphere(go_target.transform.position, f_size);
                break;

            case GIZMO_TYPE.CUBE:
                Gizmos.color = color_color;
                Gizmos.DrawCube(go_target.transform.position, new Vector3(f_size, f_size, f_size));
                break;

            case GIZMO_TYPE.CROSS:
                Gizmos.color = color_color;

                Vector3 v3 = go_target.transform.position;
                // The cross is two lines through the target along world X and Y, each 2 * f_size
                // long; with f_size 1 the arms run from -1 to 1.
                Gizmos.DrawLine(v3 + new Vector3(-f_size,    0f,     0f), v3 + new Vector3(f_size, 0f, 0f));
                Gizmos.DrawLine(v3 + new Vector3(0f,    -f_size,     0f), v3 + new Vector3(0f, f_size, 0f));
                break;

            case GIZMO_TYPE.WIRE_SPHERE:
                Gizmos.color = color_color;
                Gizmos.DrawWireSphere(go_target.transform.position, f_size);
                break;

            case GIZMO_TYPE.WIRE_CUBE:
                Gizmos.color = color_color;
                Gizmos.DrawWireCube(go_target.transform.position, new Vector3(f_size, f_size, f_size));
                break;
        }
    }

    public enum GIZMO_TYPE {
        SPHERE,
        CUBE,
        CROSS,
        WIRE_SPHERE,
        WIRE_CUBE,
    }
}
