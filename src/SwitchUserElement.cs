/*
 * A menu entry whose Activate is overridden to do nothing.
 */
using UnityEngine;

public class SwitchUserElement : menuElement
{

	public override void Activate () 
	{
	}
	
}
