/*
 * Copies the target renderer's material colour onto this object's Light once, at start.
 */
using UnityEngine;

public class GetColor : MonoBehaviour {
    public MeshRenderer target;

    void Start()
    {
        transform.GetComponent<Light>().color = target.material.color;
    }
}
