/*
 * Draws the edge collider's segments in blue, offset by the position cached at Start; n points
 * give n - 1 lines, and rotation and scale are not applied.
 */
using UnityEngine;

[ExecuteInEditMode]
public class visibleCollider : MonoBehaviour {

    EdgeCollider2D thisCollider;

    Vector2[] points;

    Vector3 colliderPos;

    void Start()
    {
        thisCollider = GetComponent("EdgeCollider2D") as EdgeCollider2D;
        points = thisCollider.points;
        colliderPos = thisCollider.transform.position;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;

        for (int i = 0; i < (points.Length - 1); i++)
            Gizmos.DrawLine(new Vector3(points[i].x + colliderPos.x, points[i].y + colliderPos.y), new Vector3(points[i + 1].x + colliderPos.x, points[i + 1].y + colliderPos.y));
    }
}
