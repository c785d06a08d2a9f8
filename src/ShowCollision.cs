/*
 * Marks this object's position in the Scene view with the light gizmo icon.
 */
using UnityEngine;

public class ShowCollision : MonoBehaviour {

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Light Gizmo.tiff");
    }
}
