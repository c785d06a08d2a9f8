/*
 * Base class for a menu entry with an optional GUITexture and GUIText. Awake records their
 * 1280x720 layout and colours, and Resize scales from those saved values so repeat calls stay
 * correct; Select brightens and Deselect restores the colour, preferring the texture when both
 * exist. Activate, when bMenuLinker is set and mPane is assigned, unloads the parent pane and
 * loads mPane. With bAltText, the label switches to altName when a save slot file exists, checked
 * in Steam remote storage if Steam is initialized or in the persistent data folder otherwise.
 */
using UnityEngine;
using System.IO;

public class menuElement : MonoBehaviour 
{
	public bool bMenuLinker;
	public menuPane mPane;

	public string altName;

	public Texture image;
	public GUIText gText;
	public GUITexture gTexture;

	public bool bAltText;
	protected Transform localTrans;
	protected menuPane localMenu;
	private float insetX;
	private float insetY;
	private float insetWidth;
	private float insetHeight;
	private int textSize;
	private float textYOffset;
	private float textXOffset;
	public Color origColor;
	public Color texOrigColor;
	
	public virtual void Awake () 
	{
		localTrans = transform;
		// The parent must hold a menuPane; Activate unloads it through this reference.
		localMenu = localTrans.parent.GetComponent<menuPane>();

		if (gTexture == null)
		{
			// Assignment inside the test: takes the GUITexture on this object if there is one, and
			// records its layout only in that case.
			if (gTexture = localTrans.GetComponent<GUITexture>())
			{
				insetX =  gTexture.pixelInset.x;
				insetY = gTexture.pixelInset.y;
				insetWidth = gTexture.pixelInset.width;
				insetHeight = gTexture.pixelInset.height;
				origColor = gTexture.color;
			}
			
		}
		else if (gTexture != null)
		{
			insetX =  gTexture.pixelInset.x;
			insetY = gTexture.pixelInset.y;
			insetWidth = gTexture.pixelInset.width;
			insetHeight = gTexture.pixelInset.height;
			origColor = gTexture.color;
		}
			
		if(gText != null)
		{
			textSize = gText.fontSize;
			textYOffset = gText.pixelOffset.y;
			textXOffset = gText.pixelOffset.x;
			texOrigColor = gText.color;
		}
			
		
		Resize();
		
		if (bAltText) 
		{
			if (SteamManager.Initialized)
			{
				if (Steamworks.SteamRemoteStorage.FileExists("SlotA"))
				{
					gText.text = altName;
				}
				else if (Steamworks.SteamRemoteStorage.FileExists("SlotB"))
				{
					gText.text = altName;
				}
				
				if (Steamworks.SteamRemoteStorage.FileExists("SlotC"))
				{
					gText.text = altName;
				}
			}
			else
			{
				if (File.Exists(Application.persistentDataPath + "/SlotA.dat"))
				{
					gText.text = altName;
				}
				else if (File.Exists(Application.persistentDataPath + "/SlotB.dat"))
				{
					gText.text = altName;
				}
				else if (File.Exists(Application.persistentDataPath + "/SlotC.dat"))
				{
					gText.text = altName;
				}
			}
			

		}
	}
	
	public virtual void Activate()
	{
		

		if (bMenuLinker && mPane != null)
		{
			localMenu.Unload();
			mPane.Load();
		}
		
	}
	
	public virtual void Enable() 
	{
		if (gText != null)
		{
			gText.enabled = true;
		}
		if (gTexture != null)
		{
			gTexture.enabled = true;
		}
	}

	public void Disable() 
	{
		
		if (gText != null)
		{
			gText.enabled = false;
		}
		if (gTexture != null)
		{
			gTexture.enabled = false;
		}
	}

	public virtual void Resize()
	{
		if(gTexture!= null)
		{
			// A 100x50 inset on a 1920x1080 screen becomes 150x75.
			gTexture.pixelInset = new Rect (insetX * (Screen.width / 1280f), insetY * (Screen.height / 720f), insetWidth * (Screen.width / 1280f), insetHeight * (Screen.height / 720f));		
		
		}
		if (gText != null)
		{

			// Font size is rounded to a whole number: size 20 on a 1080-pixel-high screen gives
			// 30.
			gText.fontSize = Mathf.RoundToInt(Screen.height / 720.0f * textSize);
			gText.pixelOffset = new Vector2 ((Screen.width / 1280f) * textXOffset, (Screen.height / 720.0f) * textYOffset);
		}
	}

	public virtual void Select() 
	{
		if (gTexture != null) 
		{
			// Multiplying the colour above 1 makes the highlight; Deselect restores the saved
			// colour.
			gTexture.color = origColor * 1.25f;
		} 
		else if (gText != null) 
		{
			gText.color = texOrigColor * 2f;
		}
	}

	public virtual void Deselect() 
	{
		if (gTexture != null) 
		{
			gTexture.color = origColor;
		} 
		else if (gText != null) 
		{
			gText.color = texOrigColor;
		}
	}

	public virtual void Special() 
	{
		
	}
}
