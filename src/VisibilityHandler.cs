/*
 * Resumes its enemy when this renderer becomes visible to any camera and stops it when it becomes
 * invisible to all of them.
 */
using UnityEngine;

public class VisibilityHandler : MonoBehaviour {

    public Enemy enemy;

    void OnBecameVisible()
    {
        enemy.Resume();
    }

    void OnBecameInvisible()
    {
        enemy.Stop();
    }
}
