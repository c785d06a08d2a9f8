/*
 * Instantiates the prefab at the chosen index, at this transform's position and rotation; index
 * starts at 0, and SetIndex ignores values past the end of spawn.
 */
using UnityEngine;

public class ProjectileSpawner : MonoBehaviour
{

    public GameObject[] spawn;
    int index;

    public void Spawn()
    {

        Instantiate(spawn[index], transform.position, transform.rotation);
    }

    public void SetIndex(int newIndex)
    {

        if (newIndex <= spawn.Length - 1)
        {

            index = newIndex;
        }
    }
}
