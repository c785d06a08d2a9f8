/*
 * Plays a sequence of logos and then loads the next scene. Start hides every logo and waits for
 * the next scene load before starting. Each frame, the current logo is sized and centred, then it
 * fades in, holds, fades out and hands over to the next one. After the last logo, or on any key
 * press at any time, LoadLevel loads sLevel unless bMasterFade is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoFades : MonoBehaviour {
	
    private Vector2 logoRes;
    public GUITexture[] logos;
	public float logoHold;
    public float fadeRate;
    public string sLevel;
	public bool bMasterFade;
	
	private float fadeTimeStamp;
	private int logoIndex;
	private bool bActive;
	private bool bFadeIn;
	private bool bFadeOut;
	private bool bHold;
	
	void Start () {
		
		// Until LevelLoaded runs, bActive is false and only the skip key does anything.
		SceneManager.sceneLoaded += LevelLoaded;
		logoIndex = 0;
		for(int i = 0; i < logos.Length; i++){
            logos[i].color = new Color(logos[i].color.r,logos[i].color.g,logos[i].color.b,0);
		}
	}
    void Update ()
    {
        if (bActive) {
            this.LogoHandler();
        }
        if (Input.anyKey) {
            this.Skip();
        }
    }
	private void LevelLoaded(Scene scene, LoadSceneMode mode){
        
        bActive = true;
        bFadeIn = true;
		bHold = false;
		bFadeOut = false;
		
		// Unsubscribing means only the first load after Start begins the sequence.
		SceneManager.sceneLoaded -= LevelLoaded;

    }
    void GetRes(GUITexture texture) {
        // This uses the first logo's texture size whatever is passed, clamped to the screen. On a
        // 1024x768 screen the width becomes 1024 and the height is the texture's own, since 768 >=
        // 720.
        if (Screen.width >= 1280) {
            logoRes.x = this.logos[0].texture.width;
        }
        else {
            logoRes.x = Screen.width;
        }
        if (Screen.height >= 720) {
            logoRes.y = this.logos[0].texture.height;
        }
        else {
            logoRes.y = Screen.height;
        }
    }
    void AdjustRes(GUITexture texture) {
        Vector2 xy;
        // Centres the inset. For example, a 1024-wide logo on a 1920-wide screen gets x =
        // -(1024-1920)/2 = 448.
        xy.x = -(this.logoRes.x - Screen.width) / 2f;
        xy.y = -(this.logoRes.y - Screen.height) / 2f;
        texture.pixelInset = new Rect(xy.x, xy.y, this.logoRes.x, this.logoRes.y);

    }
	void FadeIn(){
		
		Color newColor = new Color(logos[logoIndex].color.r,logos[logoIndex].color.g,
			logos[logoIndex].color.b,Mathf.Lerp(logos[logoIndex].color.a,1,fadeRate * Time.deltaTime));
		logos[logoIndex].color = newColor;
		
		if(logos[logoIndex].color.a >= .95f){
			logos[logoIndex].color = new Color(logos[logoIndex].color.r,logos[logoIndex].color.g,
			logos[logoIndex].color.b,1);
			
			bFadeIn = false;
			bHold = true;
			fadeTimeStamp = Time.time;
		}
	}
	void FadeOut(){
		// The fade-out is linear: alpha drops by fadeRate per second until it is 0.05 or less,
		// then it is zeroed and the next logo is selected.
		Color newColor = new Color(0,0,0,-fadeRate * Time.deltaTime);
		
		logos[logoIndex].color+= newColor;
		
		if(logos[logoIndex].color.a <= 0.05f){
			bFadeOut = false;
			logos[logoIndex].color = new Color(logos[logoIndex].color.r,logos[logoIndex].color.g,
			logos[logoIndex].color.b,0);
			
			logoIndex++;
		}
		
		// After the last logo, logoIndex equals logos.Length. Clearing bActive stops LogoHandler
		// before it would index past the array.
		if(logoIndex == logos.Length && !bFadeOut)
        {
            LoadLevel();
			bActive = false;
		}
		else if(!bFadeOut)bFadeIn = true;
		
	}
	void LogoHandler(){
        Debug.Log("REar");
		GetRes(logos[logoIndex]);
		AdjustRes(logos[logoIndex]);
		if(bFadeIn)
        {
			FadeIn();
        }
		else if(bHold)
        {
            Hold();
        }
		
		if(bFadeOut){
			FadeOut();
		}
	}
	
	void Skip(){
        LoadLevel();
    }
	
	void LoadLevel(){
		if(bMasterFade){
			
		}
		else{
			GameObject masterObject = GameObject.FindGameObjectWithTag("Logo");
			SceneManager.LoadSceneAsync(sLevel);
			Destroy(masterObject);
		}
	}
    /// <summary>
    /// Switches to fade-out once logoHold seconds have passed since the fade-in finished.
    /// </summary>
    void Hold() {
        if (Time.time - fadeTimeStamp > logoHold)
        {
            bFadeOut = true;
			bHold = false;
        }
        else bFadeOut = false;
    }	
}
