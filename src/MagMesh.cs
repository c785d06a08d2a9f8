/*
 * Holds a MagTrack reference assigned in the inspector and has no behaviour of its own.
 */
using UnityEngine;

public class MagMesh : MonoBehaviour 
{
	public MagTrack mt;
}
