/*
 * Menu entry that opens its slider and resizes it with itself.
 */
using UnityEngine;

public class VibranceElement : menuElement
{
	public SliderUI vSlider;
	public override void Activate ()
	{
		vSlider.Activate ();
	}

	public override void Resize() {
		base.Resize ();
		vSlider.Resize ();
	}
}
