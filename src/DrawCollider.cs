/*
 * Draws a solid editor gizmo cube in color_gizmo over the world bounds of the assigned collider.
 */
using UnityEngine;

public class DrawCollider : MonoBehaviour {

    public Color color_gizmo;
    public Collider collider_myCollider;

    public void OnDrawGizmos() {
        if (collider_myCollider == null)
            return;

        Gizmos.color = color_gizmo;
        Gizmos.DrawCube(collider_myCollider.bounds.center, collider_myCollider.bounds.size);
    }
}
