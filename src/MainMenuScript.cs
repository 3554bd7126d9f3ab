/*
 * Draws a Unity immediate-mode main menu with a sound toggle, a play button, a store-link button
 * and an exit confirmation opened by Escape. Start caches the screen size, fills the serialized
 * GUIStyles with textures from Resources and builds layout rectangles, so it must run before OnGUI
 * draws anything. OnGUI shows either the exit overlay or, through MapMenu, the menu, with a
 * loading screen on top once Play is pressed. The sound flag is shared with GameControl.VolumeOn:
 * MapMenu writes it and Update pauses or resumes the AudioListener from it each frame.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MainMenuScript : MonoBehaviour
{
	
	/// <summary>
	/// Screen width in pixels, read once in Start; all rectangles here are fractions of w or h as
	/// they were at that moment.
	/// </summary>
	int w;
	
	int h;
	
	public GUITexture BackgroundTexture;
	
	private Texture AboutTex;
	
	private Texture TitleTex;
	
	private Texture LoadingTex;
	
	private bool showAbout;
	
	public GUIStyle MainGUI;

	public GUIStyle AboutMoreAppsStyle;
	
	public GUIStyle BackButtonStyle;
	
	public GUIStyle PlayBtnStyle;
	
	public GUIStyle RateBtnStyle;
	
	public GUIStyle MoreAppsStyle;
	
	public GUIStyle SoundBtnStyle;
	
	public GUIStyle bg;
	
	public GUIStyle TempLayout;
	
	private bool firstStart = true;
	
	/// <summary>
	/// Set by the Play button and never cleared here, so every later menu pass also draws the
	/// loading screen.
	/// </summary>
	private bool isLoading;
	
	#region RECTANGLES
	
	private LTRect AboutWindowRect;
	
	private LTRect LevelButton;
	
	private LTRect SoundBtnRect;
	
	private	LTRect TileRect;
	
	private LTRect PlayBtnRect;
	
	private LTRect AboutBtnRect;
	
	private LTRect RateBtnRect;
	
	private LTRect MoreAppsBtnRect;
	
	private LTRect ExitBtnRect;

	#endregion
	#region TEXTURES
	private Texture SoundOn;
	
	private Texture SoundOff;
	#endregion
	#region BOOLS
    public bool sound;
	#endregion
	
	/// <summary>
	/// True while the exit overlay is shown; Escape sets it and the cancel button clears it.
	/// </summary>
	public bool backKeyPressed;
	
	public GUIStyle exit_bg;
	
	public GUIStyle exit_no;
	
	public GUIStyle exit_yes;
	
	public float rotationangle;
	
	[NonSerialized]
	public static bool isMenuAds = true;
	
	/// <summary>
	/// Keeps the ad calls in the Escape branch to one run per opening of the overlay; the cancel
	/// button clears it again.
	/// </summary>
	public bool isadshow;
	
	public virtual void Start(){
		backKeyPressed=false;
		
		w = Screen.width;
		
		h = Screen.height;
		
		sound = GameControl.GetInstance().VolumeOn;
		
		#region Load Textures
		
		AboutTex = Resources.Load("aboutus") as Texture;
		
		LoadingTex = Resources.Load("LoadingBg") as Texture;
		

		
		SoundOn = Resources.Load("sound") as Texture;
		
		SoundOff = Resources.Load("sound_off") as Texture;
		
		#endregion
		
		#region Create Styles
		
		BackButtonStyle.normal.background = Resources.Load("BackOff") as Texture2D;
		
		BackButtonStyle.hover.background = Resources.Load("BackOn") as Texture2D;
		
		BackButtonStyle.active.background = Resources.Load("BackOn") as Texture2D;
		
		PlayBtnStyle.normal.background = Resources.Load("play") as Texture2D;
		
		PlayBtnStyle.hover.background = Resources.Load("play") as Texture2D;
		
		PlayBtnStyle.active.background = Resources.Load("play") as Texture2D;
		
		TempLayout.normal.background = Resources.Load("Layout") as Texture2D;
		
		MoreAppsStyle.normal.background = Resources.Load("more") as Texture2D;
		
		MoreAppsStyle.hover.background = Resources.Load("more") as Texture2D;
		
		MoreAppsStyle.active.background = Resources.Load("more") as Texture2D;
		
		SoundBtnStyle.normal.background = Resources.Load("btnSound") as Texture2D;
		
		bg.normal.background = Resources.Load("bg") as Texture2D;
		
		#endregion
		
		#region Load Rectangles
		
		AboutWindowRect = new LTRect(
			0, 0, w,h
		);
		
		// Serves as a size reference for the rects MapMenu builds each frame; at 1000x600 it is
		// 500x500, since both sides use 0.5*w.
		LevelButton = new LTRect (
			0.06f * w,0.4f * h,0.5f * w,0.5f * w
		);

		SoundBtnRect = new LTRect (
			0.9f*w,0.03f*h,0.06f * w,0.05f * w
		);
		TileRect = new LTRect(
			0 * w,0.1f * h,0.65f*w,0.25f*h
		);
		// The side and the gap above the bottom edge both scale with width, not height.
		AboutBtnRect = new LTRect(
			0.01f*w,h-0.07f*w,0.06f*w,0.06f*w
		);
		#endregion
		
		exit_bg.normal.background=Resources.Load("exit-bg") as Texture2D;
		
		exit_no.normal.background=Resources.Load("exit-cancel-off") as Texture2D;
		
		exit_no.active.background=Resources.Load("exit-cancel-on") as Texture2D;
		
		exit_yes.normal.background=Resources.Load("exit-yes-off")as Texture2D;
		
		exit_yes.active.background=Resources.Load("exit-yes-on")as Texture2D;
		
	}
	
	public virtual void OnGUI ()
	{
		
		GUI.Box(new Rect(0,0,w,h),"",bg);
		
		// OnGUI can run several times in one frame while GetKeyDown stays true, which is why the
		// ad calls are guarded by isadshow.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			backKeyPressed=true;
			
			if(!isadshow){
				AdsManager.Instance.HideBannner();
				AdsManager.Instance.ShowStartApp();
				isadshow=true;
			}
			
		}
		
		// While the overlay is up the menu is not drawn, so its buttons cannot be pressed behind
		// it.
		if (backKeyPressed) {

			GUI.Label(new Rect(0*w,0,w,h),"",exit_bg);
			// Both overlay buttons are squares of side 0.1*w at 0.6*h; at 1000 px wide they are
			// 100 px and start at x=380 and x=530.
			if(GUI.Button(new Rect(0.38f*w,0.6f*h,0.1f*w,0.1f*w),"",exit_yes) ){
				
				Application.Quit();
			}
			if(GUI.Button(new Rect(0.53f*w,0.6f*h,0.1f*w,0.1f*w),"",exit_no) ){
				
				AdsManager.Instance.ShowBannnerAtTop();
				
				isadshow=false;
				
				backKeyPressed=false;
				
			}
			

			
		}else{

			MapMenu();
			
			if(isLoading) {
				
				AudioListener.pause = true;
				
				ShowLoading();
				
			}
		}
	}
	
	public virtual void Update(){
		
		// Runs every frame, so VolumeOn, as set by the menu toggle, decides the global audio
		// pause.
		if(!GameControl.GetInstance().VolumeOn)
			
			AudioListener.pause = true;
		
		else
			
			AudioListener.pause = false;
	}
	
	public virtual void MapMenu ()
	{
		// The toggle result is written into GameControl every frame, so the menu's sound flag,
		// which Start reads from VolumeOn, decides VolumeOn while the menu is shown.
		sound =	GUI.Toggle(new Rect(0.72f*w,0.43f*h,0.23f*w,0.1f*h),sound,"",SoundBtnStyle);
		
		if(sound) {
			
			SoundBtnStyle.normal.background = SoundOn as Texture2D;
			
			GameControl.GetInstance().VolumeOn = true;
		} else{
			
			SoundBtnStyle.normal.background = SoundOff as Texture2D;
			
			GameControl.GetInstance().VolumeOn = false;
		}
		
		

		
		float levelWidth;
		
		float levelHeight;
		
		float alpha = 1f;
		
		var c = GUI.color;
		
		c.a = alpha;
		
		GUI.color = c;
		
		levelWidth = LevelButton.rect.width;
		
		levelHeight = LevelButton.rect.height;
		
		// Positions are relative to the screen origin, not to LevelButton; with a 500x500
		// LevelButton this is 175x175 at (400,10).
		PlayBtnRect = new LTRect(
			0.8f*levelWidth,0.02f*levelHeight,0.35f*levelWidth,0.35f*levelHeight
		);
		
		RateBtnRect = new LTRect(
			0.25f*levelWidth,0.25f*levelHeight,0.55f*levelWidth,0.2f*levelHeight
		);
		
		MoreAppsBtnRect = new LTRect(
			0.25f*levelWidth,0.48f*levelHeight,0.55f*levelWidth,0.2f*levelHeight
		);
		
		ExitBtnRect = new LTRect(
			0.198f*levelWidth,0.46f*levelHeight,0.4f*levelWidth,0.191f*levelHeight
		);
		
		// isLoading is set before scene index 2 of the build settings is requested, so following
		// OnGUI passes show the loading screen.
		if(GUI.Button(new Rect(0.43f*w,0.15f*h,0.18f*w,0.18f*w),"",PlayBtnStyle)) {
			
			isLoading = true;
			
			Application.LoadLevel(2);
			AdsManager.Instance.HideBannner();
		}

		if(GUI.Button(new Rect(0.72f*w,0.31f*h,0.23f*w,0.1f*h),"",MoreAppsStyle)) {
			
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample%20Developer&hl=en");
		}
		
		
	}
	
	public virtual void loadDisplayAd ()
	{
	}
	
	
	
	public virtual void ShowLoading ()
	{
		
		GUI.DrawTexture (new Rect (0, 0, w, h), LoadingTex);
		
		
		
		// Style settings are reapplied on every call, since ShowLoading runs each GUI pass.
		MainGUI.fontSize = GameControl.GetFontSize(10);
		
		MainGUI.normal.textColor = Color.white;
		MainGUI.alignment = TextAnchor.MiddleCenter;
		
		
		// Centred label half the screen wide and 0.1*w tall; at 1000x600 it is 500x100 at
		// (250,250).
		GUI.Label (new Rect (0.5f * w - 0.5f * w * 0.5f, 0.5f * h - 0.1f * w * 0.5f, 0.5f * w, 0.1f * w), 
		           "Loading...", MainGUI);
		
	}
	
	
}
