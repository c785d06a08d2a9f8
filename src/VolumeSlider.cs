/*
 * A SliderUI bound to GameMaster.gMaster.sfxVol or musicVol, chosen by bSFX first, then bMusic.
 * Awake sets the fill from the stored 0 to 1 volume, and Deactivate writes the slider's value back
 * only when the slider closes, then calls UpdateLevelMusic.
 */
using UnityEngine;

public class VolumeSlider : SliderUI 
{
	public bool bSFX;
	public bool bMusic;

	public override void Awake()
	{
		base.Awake ();
		mPane.InputOff ();
		if (bSFX)
		{
			// A volume of 0.5 on a 300px bar gives a 150px fill.
			sliderTexture.pixelInset = new Rect(sliderTexture.pixelInset.x,sliderTexture.pixelInset.y,barLength * (GameMaster.gMaster.sfxVol),sliderTexture.pixelInset.height);

		}
		else if (bMusic)
		{
			sliderTexture.pixelInset = new Rect(sliderTexture.pixelInset.x,sliderTexture.pixelInset.y,barLength * (GameMaster.gMaster.musicVol),sliderTexture.pixelInset.height);
		}
	}

	public override void Deactivate()
	{
		bActive = false;
		base.Deactivate ();
		if (bSFX)
		{
			GameMaster.gMaster.sfxVol = GetVolume();
		}
		else if (bMusic)
		{
			
			GameMaster.gMaster.musicVol = GetVolume();
		}
		GameMaster.gMaster.UpdateLevelMusic ();
	}

	public override void Resize()
	{
		base.Resize ();
		if (bSFX)
		{
			sliderTexture.pixelInset = new Rect(sliderTexture.pixelInset.x,sliderTexture.pixelInset.y,sliderTexture.pixelInset.width * (GameMaster.gMaster.sfxVol),sliderTexture.pixelInset.height);

		}
		else if (bMusic)
		{
			sliderTexture.pixelInset = new Rect(sliderTexture.pixelInset.x,sliderTexture.pixelInset.y,sliderTexture.pixelInset.width * (GameMaster.gMaster.musicVol),sliderTexture.pixelInset.height);
		}
	}
}
