/*
 * Runs a racing scene's on-screen interface and the per-frame glue between touch input and car
 * speed. Start shows the chosen car, loads textures and button styles, computes screen-relative
 * rectangles, and begins a repeating collision-counter tick and a remote best-score fetch. Each
 * frame, Update reads the boost touch and caps speed. OnGUI then draws the HUD, pause dialog,
 * game-over dialog or loading screen according to GameState. Pause and game-over panels slide in
 * with LeanTween, and OnAnimEnd, the tween completion callback, freezes time or returns to
 * RUNNING. Scores and coins persist through PlayerPrefs and are posted to a web score service with
 * form requests.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class GameGUI : MonoBehaviour
{
	public GUIStyle MainGUI;

	/// <summary>
	/// Screen width and height cached once in Start; every rectangle below is a fraction of these,
	/// so they reflect the resolution at scene start.
	/// </summary>
	int w;
	int h;

	#region inspector members
	public GUIStyle health_bg;
	public GUIStyle health_color;
	public GUIStyle health_low_color;

	public GameObject ferrari;
	public GameObject murcilago; 
	public GameObject roadStream;
	
	#endregion
	
	#region  dialogs

	/// <summary>
	/// Selects which draw method OnGUI calls; changed by the pause button, tween callbacks, crash
	/// handling and the reload buttons.
	/// </summary>
	GameStates GameState = GameStates.RUNNING;

	/// <summary>
	/// The player's car object, found by the name in GameControl.PlayerCar; its rigidbody supplies
	/// the speed shown on the meter.
	/// </summary>
	GameObject target;

	string PlayerName = "Player 1";

	bool ShowDialog;
	bool MainDialog;
	bool PauseDialog;
	bool isLoading;

	string lblString = "Enter Name";

	int currentSpeed = 0;

#region Textures 

	Texture2D LoadingTex;

	Texture2D DialogBgTex;
	Texture2D PauseDlgTex;
	Texture2D PauseBgTex;

	Texture2D BigFrameTex;
	Texture2D SmallFrameTex;
	Texture2D GameOverBgTex;
	Texture2D CoinsCollectedTex;
	Texture2D OverallTopScoreTex;
	Texture2D PlayerTopScoreTex;
	Texture2D PlayerScoreTex;
			
	Texture2D NameDlgTex;

#endregion

#region GUI Styles

	public GUIStyle ResumeBtnStyle;
	public GUIStyle MenuBtnStyle;
	public GUIStyle RestartBtnStyle;
	
	public GUIStyle GOMenuBtnStyle;
	public GUIStyle GORestartBtnStyle;

	public GUIStyle SubmitBtnStyle;
	public GUIStyle NameTfStyle;
	
	public GUIStyle LeaderBoardsStyle;
	
	public GUIStyle PauseBtnStyle;
	public GUIStyle CameraBtnStyle;

#endregion
	#endregion

	#region Hud

	public Texture2D BoostBtnTex;
	Texture2D SpeedMeterNeedle;
	Texture2D SpeedOMeter;
	Texture2D HudBg1;
	Texture2D HudBg2;

	public Rect BoostBtnRect;
	
	public Rect BarFrameRect;
	public Rect BarInnerRect;

	public Texture2D BoostBtnSelectedTex;
	public Texture2D BoostBarFrameTex;
	public Texture2D BoostBarRedTex;
	public Texture2D BoostBarBrownTex;
	public Texture2D BoostBarGreenTex;
	#endregion
	
	#region Camera
	public GameObject mainCamera;
	public CameraSmoothFollow cameraScript;	
	#endregion

	#region GameOver Menu
	
	float StartTime;
	/// <summary>
	/// Makes the crash setup in CarCrashed happen once, even though Update starts that coroutine on
	/// every frame while crashed.
	/// </summary>
	bool CrashTimeNoted = false;

	/// <summary>
	/// Full-screen rectangle whose alpha is tweened to fade the dialog backgrounds in and out.
	/// </summary>
	LTRect DialogsBgRect;

	// Game Over dialog
	
	LTRect PauseDlgRect;
	
	/// <summary>
	/// Starts one screen height above the view (y = -h) and slides down to y = 0 when the game-over
	/// dialog opens.
	/// </summary>
	LTRect GOBigFrameRect;
	LTRect GOSmallFrameRect;
	
	/// <summary>
	/// Set when a dialog should start its slide-in; the dialog method clears it on its first OnGUI
	/// call, so the tweens are created once.
	/// </summary>
	bool StartAnimation = true;
	/// <summary>
	/// Set by the resume button; the pause dialog then clears it and starts the slide-out that ends
	/// in RUNNING.
	/// </summary>
	bool EndAnimation = false;
	
	bool ShowAds = false;
	public bool isDeathAds = true;
	public bool isDeathchartboostAds = true;
	/// <summary>
	/// Reset to true in Start; the game-over dialog clears it after requesting its ad, so the
	/// request is made once per crash.
	/// </summary>
	public bool isCarCrashed = true;
	/// <summary>
	/// Time of that ad request; the game-over dialog compares Time.time against it one second
	/// later.
	/// </summary>
	public float executedTime;
	#endregion

	/// <summary>
	/// Static, so other scripts can read whether the pause dialog is up without a reference to this
	/// component.
	/// </summary>
	public static bool gamePaused;
	public GameObject admobInt;
	public bool adShowInt = true;

	public int BoostBarCount;

	public float t;

	public float ww;

	#region Methods

	/// <summary>
	/// Setup order matters: the car must be activated before GameObject.Find looks it up by name,
	/// because Find skips inactive objects.
	/// </summary>
	public virtual void Start ()
	{
		// Ticks DecreaseFuel every 0.4 seconds, starting one second after load.
		InvokeRepeating ("DecreaseFuel", 1, 0.4f);
		adShowInt = true;
		
		// Exactly one of the three car objects is left active when PlayerCar matches one of these
		// names; any other value changes none of them.
		if (GameControl.PlayerCar == "Ferrarienzo")
		{
			ferrari.SetActive(true);
			murcilago.SetActive(false);
			roadStream.SetActive(false);
		} 
		else if (GameControl.PlayerCar == "Murcilago")
		{
			ferrari.SetActive(false);
			murcilago.SetActive(true);
			roadStream.SetActive (false);
		}
		else if (GameControl.PlayerCar == "RoadStream")
		{
			ferrari.SetActive(false);
			murcilago.SetActive (false);
			roadStream.SetActive (true);
		}

		gamePaused = false;

		// Restores normal time, since the pause flow leaves Time.timeScale at 0.
		Time.timeScale = 1;
		w = Screen.width;
		h = Screen.height;

		target = GameObject.Find (GameControl.PlayerCar);

		isCarCrashed = true;

		StartCoroutine ("GetBestScore");
	
		health_bg.normal.background = Resources.Load("healthBar_bg") as Texture2D;
		health_color.normal.background = Resources.Load("health_color") as Texture2D;
		health_low_color.normal.background = Resources.Load("health_low") as Texture2D;
		SpeedMeterNeedle = Resources.Load("Needle") as Texture2D;
		
		SpeedOMeter = Resources.Load("SpeedMeter") as Texture2D;
		HudBg1 = Resources.Load("score board") as Texture2D;


        PauseBtnStyle.normal.background = Resources.Load("Pause") as Texture2D;
        PauseBtnStyle.hover.background = Resources.Load("Pause") as Texture2D;
        PauseBtnStyle.active.background= Resources.Load("Pause") as Texture2D;

        CameraBtnStyle.normal.background = Resources.Load("Camera") as Texture2D;
        CameraBtnStyle.hover.background = Resources.Load("Camera") as Texture2D;
        CameraBtnStyle.active.background= Resources.Load("Camera") as Texture2D;


		
		LoadingTex = Resources.Load("LoadingBg") as Texture2D;


		DialogBgTex = Resources.Load("DialogBackground") as Texture2D;
		PauseBgTex = Resources.Load("PauseBg") as Texture2D;

		GameOverBgTex = Resources.Load ("GameOverBg") as Texture2D;
		
		CoinsCollectedTex = Resources.Load("CoinsCollected") as Texture2D;
		OverallTopScoreTex = Resources.Load("OverallTopScore") as Texture2D;
		PlayerTopScoreTex = Resources.Load("PlayerTopScore") as Texture2D;
		PlayerScoreTex = Resources.Load("PlayerScore") as Texture2D;
		
		NameDlgTex = Resources.Load("PopupNameBg") as Texture2D;
		
		
		ResumeBtnStyle.normal.background = Resources.Load("ResumeOff") as Texture2D;
		ResumeBtnStyle.hover.background = Resources.Load("ResumeOn") as Texture2D;
		ResumeBtnStyle.active.background = Resources.Load("ResumeOn") as Texture2D;
		
		MenuBtnStyle.normal.background = Resources.Load("MenuOff") as Texture2D;
		MenuBtnStyle.hover.background = Resources.Load("MenuOn") as Texture2D;
		MenuBtnStyle.active.background = Resources.Load("MenuOn") as Texture2D;
		
		RestartBtnStyle.normal.background = Resources.Load("RestartOff") as Texture2D;
		RestartBtnStyle.hover.background = Resources.Load("RestartOn") as Texture2D;
		RestartBtnStyle.active.background = Resources.Load("RestartOn") as Texture2D;
		
		SubmitBtnStyle.normal.background = Resources.Load("SubmitOff") as Texture2D;
		SubmitBtnStyle.hover.background = Resources.Load("SubmitOn") as Texture2D;
		SubmitBtnStyle.active.background = Resources.Load("SubmitOn") as Texture2D;
		
		NameTfStyle.normal.background = Resources.Load("TextBg") as Texture2D;
		
		GOMenuBtnStyle.normal.background = Resources.Load("GOMenuOff") as Texture2D;
		GOMenuBtnStyle.hover.background = Resources.Load("GOMenuOn") as Texture2D;
		GOMenuBtnStyle.active.background = Resources.Load("GOMenuOn") as Texture2D;
		
		GORestartBtnStyle.normal.background = Resources.Load("GORestartOff") as Texture2D;
		GORestartBtnStyle.hover.background = Resources.Load("GORestartOn") as Texture2D;
		GORestartBtnStyle.active.background = Resources.Load("GORestartOn") as Texture2D;
		
		LeaderBoardsStyle.normal.background = Resources.Load("LeaderOff") as Texture2D;
		LeaderBoardsStyle.hover.background = Resources.Load("LeaderOn") as Texture2D;
		LeaderBoardsStyle.active.background = Resources.Load("LeaderOn") as Texture2D;

		// On a 1280x720 screen this is a 256x256 square at (1024, 468), in GUI coordinates with
		// the origin at the top left.
		BoostBtnRect = new Rect (0.8f*w, 0.65f*h, 0.2f*w, 0.2f*w);

		BarFrameRect = new Rect (0.8f*w, 0.65f*h, 0.1f*w, 0.4f*w);
		BarInnerRect = new Rect (0.8f*w, 0.65f*h, 0.2f*w, 0.2f*w);

        BoostBtnTex         = Resources.Load("Boost")       as Texture2D;
		BoostBtnSelectedTex = Resources.Load("BoostSelected") as Texture2D;
		BoostBarFrameTex    = Resources.Load ("BarFrame")   as Texture2D;
		BoostBarRedTex      = Resources.Load ("BarRed")     as Texture2D;
		BoostBarBrownTex    = Resources.Load ("BarBrown")   as Texture2D;
		BoostBarGreenTex    = Resources.Load ("BarGreen")   as Texture2D;

		#region cameras
		mainCamera = GameObject.Find ("Camera");
		cameraScript = (CameraSmoothFollow) mainCamera.transform.GetComponent (typeof(CameraSmoothFollow));
		#endregion

		DialogsBgRect = new LTRect(0,0,w,h);

		// Placed with its left edge at x = w, fully off the right side of the screen, until the
		// pause tween slides it in.
		PauseDlgRect = new LTRect(w, 0, 0.98f*h, h);
		
		GOBigFrameRect = new LTRect(0.1f*h, -h, 0.99f*h, h);
		// Likewise starts off-screen to the right and is later moved to x = 0.74h.
		GOSmallFrameRect = new LTRect(w, 0.2f*h, 0.67f*h, 0.6f*h);
		
		ShowAds = false;
		
		Debug.Log ("Unique ID " + SystemInfo.deviceUniqueIdentifier); 

	}
	
	/// <summary>
	/// Reads crash state, touch boost and speed each frame; OnGUI later draws from the values set
	/// here.
	/// </summary>
	public virtual void Update(){
		
		// Runs every frame while crashed; CarCrashed guards its own one-time setup.
		if (GameControl.GetInstance ().isCrashed)
		StartCoroutine (CarCrashed ());

		currentSpeed = (int)target.rigidbody.velocity.magnitude;

		// A touch still down inside the boost button sets boost; any touch that ends or is
		// cancelled anywhere clears it, so lifting a second finger also stops boosting.
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				// Touch positions count y from the bottom while GUI rectangles count from the top,
				// so y is flipped before the hit test.
				Vector2 screenPos = new Vector2(touch.position.x, Screen.height - touch.position.y);
				if(BoostBtnRect.Contains(screenPos))
				{
					GameControl.isBoosted = true;
				}
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				GameControl.isBoosted = false;
			}
		}

		// Boost sets the target speed to TopSpeed. Without boost, a car above NormalSpeed is
		// dropped back at once by replacing its whole velocity with NormalSpeed straight along z.
		if (GameControl.isBoosted)
		{
			GameControl.GetInstance ().Speed = GameControl.GetInstance ().TopSpeed;
		} 
		else if (currentSpeed > GameControl.GetInstance().NormalSpeed)
		{
			GameControl.GetInstance ().Speed = GameControl.GetInstance ().NormalSpeed;
			target.rigidbody.velocity = new Vector3(0f, 0f, GameControl.GetInstance ().NormalSpeed);
		}
	}
	
	/// <summary>
	/// Each run waits one second and then pauses all audio; only the first run marks the game over
	/// and records StartTime.
	/// </summary>
	public virtual IEnumerator CarCrashed () {//Time to Show GameOver animation before Dialog
		
		if (!CrashTimeNoted)
		{
			StartAnimation = true;//GameOver animation
			GameState = GameStates.OVER;
			
			StartTime = Time.time;
			
			CrashTimeNoted = true;
		}
		yield return new WaitForSeconds (1);

		AudioListener.pause = true;

	}

	#region UI
	/// <summary>
	/// Resets the GUI alpha to fully opaque on every call before drawing whichever screen GameState
	/// selects.
	/// </summary>
	public virtual void OnGUI () {
		
		float alpha = 1;
		Color iconColor = GUI.color;
		iconColor.a = alpha;
		GUI.color = iconColor;
		
		switch (GameState){
			case GameStates.RUNNING:
				
				ShowHUD ();
				break;
				
			case GameStates.PAUSED :
				ShowPauseDialog ();
				break;

			case GameStates.OVER :
				ShowGameOverDialog ();
				break;
				
			case GameStates.LOADING :
				ShowLoading ();
				break;

		}
	}
	
	// player is dead show GameOver animation then show gameOver Dialog
	public virtual void ShowGameOverDialog () {



		// OnGUI calls this several times per frame, so the one-time steps are guarded by flags.
		if (isCarCrashed)
		{
			print ("yes");
			AdsManager.Instance.ShowHeyzapp();
			executedTime = Time.time;
			isCarCrashed = false;
		}
		
		if (StartAnimation)
		{
			StartAnimation = false;
			
			// Snaps the background to transparent, then fades it in over 0.5 s after a 0.5 s
			// delay.
			LeanTween.alpha (DialogsBgRect, 0, 0.001f);
			LeanTween.alpha (DialogsBgRect, 1, 0.5f).setDelay(0.5f);
			
			LeanTween.move(GOBigFrameRect, new Vector2(GOBigFrameRect.rect.x, 0), 1).setEase(LeanTweenType.easeOutQuad);
			// Both frames move for one second; the small frame's completion passes PAUSED to
			// OnAnimEnd, which sets timeScale to 0 once the dialog is in place.
			LeanTween.move(GOSmallFrameRect, new Vector2(0.74f*h, GOSmallFrameRect.rect.y), 1).setEase(LeanTweenType.easeOutQuad).setOnComplete(param => OnAnimEnd((GameStates)param)).setOnCompleteParam(GameStates.PAUSED);
		}
		
		
		int savedBestScore = 0;
		
		int currentCoins = GameControl.coins;
		int runScore = GameControl.score;
		
		// The first game ever seeds the stored best with this run's score; savedBestScore stays 0,
		// so the check below also sends the score.
		if (PlayerPrefs.HasKey (GameControl.BEST_SCORE_KEY)) {
			savedBestScore = PlayerPrefs.GetInt (GameControl.BEST_SCORE_KEY);
		} else {
			PlayerPrefs.SetInt (GameControl.BEST_SCORE_KEY, GameControl.score);
			PlayerPrefs.Save ();
		}
		// Example: stored best 120 and run 150 stores 150 and posts it; on the next OnGUI call the
		// stored best reads 150, which is not below 150, so the post is not repeated.
		if (savedBestScore < runScore) {
			PlayerPrefs.SetInt (GameControl.BEST_SCORE_KEY, runScore);
			if (CheckInternet())
			StartCoroutine ("SendScore",SystemInfo.deviceUniqueIdentifier);
		}
		
		string CoinsCollected = "" + currentCoins;
		string YourScore = "" + runScore;
		// Shows the larger of the stored best and this run; e.g. stored 200 and run 150 shows 200.
		string BestScore = "" + (savedBestScore>runScore	?	savedBestScore	:	runScore);
		string GameBestScore = "" + PlayerPrefs.GetInt(GameControl.GAME_BESTSCORE_KEY);
		
		GUI.DrawTexture(DialogsBgRect.rect, GameOverBgTex);
		
		// Inside the group, rectangles are relative to the sliding frame, so its contents move
		// with the tween.
		GUI.BeginGroup(GOBigFrameRect.rect);
		{
			int BigFrameW = (int)(GOBigFrameRect.rect.width);
			int BigFrameH = (int)(GOBigFrameRect.rect.height);
			
			GUI.DrawTexture(new Rect(0.09f*BigFrameW, 0.4f*BigFrameH, 0.4f*BigFrameW, 0.1f*BigFrameH), CoinsCollectedTex);
			
			MainGUI.fontSize = GameControl.GetFontSize(25);
			MainGUI.alignment = TextAnchor.MiddleCenter;
			GUI.Label(new Rect(0.1f*BigFrameW, 0.55f*BigFrameH, 0.35f*BigFrameW, 0.1f*BigFrameH), CoinsCollected, MainGUI);
			
			// Restart banks this run's coins before ResetGameData clears the run, then reloads the
			// current scene.
			if (GUI.Button(new Rect(0.47f*BigFrameW, 0.7f*BigFrameH, 0.15f*BigFrameW, 0.15f*BigFrameW), "", GORestartBtnStyle))
			{
				Time.timeScale = 1;
				GameState = GameStates.LOADING;
				
				SaveCoins();
				GameControl.GetInstance().ResetGameData();
				Application.LoadLevel(Application.loadedLevel);
			}
			
			// Same banking and reset as restart, but loads scene 0 instead.
			if (GUI.Button(new Rect(0.76f*BigFrameW, 0.7f*BigFrameH, 0.15f*BigFrameW, 0.15f*BigFrameW), "", GOMenuBtnStyle))
			{
				if (!ShowAds)
					ShowAds = true;
				
				GameState = GameStates.LOADING;
				
				SaveCoins();
				
				GameControl.GetInstance().ResetGameData();
				Time.timeScale = 1;
				Application.LoadLevel(0);
			}
		}
		GUI.EndGroup ();
		
		GUI.DrawTexture(new Rect(0.4f*w, 0.4f*h, 0.2f*w, 0.1f*h), PlayerScoreTex);
		GUI.DrawTexture(new Rect(0.65f*w, 0.4f*h, 0.2f*w, 0.15f*h), PlayerTopScoreTex);
		
		GUI.Label(new Rect(0.41f*w, 0.55f*h, 0.2f*w, 0.1f*h), YourScore, MainGUI);
		GUI.Label(new Rect(0.66f*w, 0.55f*h, 0.2f*w, 0.1f*h), BestScore, MainGUI);



		if (isDeathAds)
		{

			// Clears isDeathAds once more than a second has passed since executedTime.
			if (Time.time-executedTime > 1f)
			{
				print("show heyzap");
			isDeathAds = false;
			}
		}
	} 
	
	/// <summary>
	/// Called on every OnGUI pass while PAUSED; the slide-in starts once, then buttons are drawn
	/// each pass.
	/// </summary>
	public virtual void ShowPauseDialog () {
		
		gamePaused = true;
		
		
		if (StartAnimation)
		{
			StartAnimation = false;
			LeanTween.alpha (DialogsBgRect, 1, 0.5f);
			// The dialog is 0.98h wide, so moving its left edge to w - 0.98h puts its right edge
			// on the screen edge; completion sets timeScale to 0.
			LeanTween.move(PauseDlgRect, new Vector2(w-0.98f*h, PauseDlgRect.rect.y), 0.5f).setEase(LeanTweenType.easeOutQuad).setOnComplete(param => OnAnimEnd((GameStates)param)).setOnCompleteParam(GameStates.PAUSED);
		}
		
		GUI.DrawTexture(DialogsBgRect.rect, PauseBgTex);
		
		if (GUI.Button(new Rect (0.2f*Screen.width, 0.5f*Screen.height, 0.2f*Screen.width, 0.2f*Screen.width), "", ResumeBtnStyle))
		{
			Time.timeScale = 1;
			EndAnimation = true;
			// Audio is unpaused only when volume is enabled, so a muted game stays silent after
			// resuming.
			if(GameControl.GetInstance().VolumeOn)
				AudioListener.pause = false;
			gamePaused = false;
			adShowInt = true;
		}
		
		if (GUI.Button(new Rect (0.4f*Screen.width, 0.5f*Screen.height, 0.2f*Screen.width, 0.2f*Screen.width), "", MenuBtnStyle))
		{
			if (!ShowAds)
				ShowAds = true;

			Time.timeScale = 1;
			// Scene loads finish after the current frame, so the state change and reset below
			// still run.
			Application.LoadLevel(0);
			GameState = GameStates.LOADING;
			GameControl.GetInstance().ResetGameData();
		}
		
		// Unlike the game-over restart, this does not call SaveCoins, so coins from the paused run
		// are not banked.
		if (GUI.Button(new Rect (0.61f*Screen.width, 0.5f*Screen.height, 0.2f*Screen.width, 0.2f*Screen.width), "", RestartBtnStyle))
		{
			Time.timeScale = 1;
			GameState = GameStates.LOADING;
			GameControl.GetInstance().ResetGameData();
			Application.LoadLevel(Application.loadedLevel);
		}
		
		if (EndAnimation)
		{
			EndAnimation = false;
			
			LeanTween.alpha (DialogsBgRect, 0, 0.5f);
			// Slides back to x = w and fades out; OnAnimEnd then sets RUNNING, so the pause dialog
			// stays drawn until the tween ends.
			LeanTween.move(PauseDlgRect, new Vector2(w, PauseDlgRect.rect.y), 0.5f).setEase(LeanTweenType.easeOutQuad).setOnComplete(param => OnAnimEnd((GameStates)param)).setOnCompleteParam(GameStates.RUNNING);
		}
	}
	
	// When animation completed
	public virtual void OnAnimEnd (GameStates state) {
		// RUNNING hands control back to the HUD; PAUSED freezes time without changing GameState,
		// so the game-over screen remains the game-over screen.
		switch (state)
		{
			case GameStates.RUNNING :
				GameState = state;
				break;
				
			case GameStates.PAUSED :
				Time.timeScale = 0;				
				if (!ShowAds)
					ShowAds = true;
				break;
		}
	}
	
	public virtual void ShowLoading () {
		
		GUI.DrawTexture(new Rect(0, 0, w, h), LoadingTex);
		
		MainGUI.fontSize = GameControl.GetFontSize(10);
		MainGUI.normal.textColor = Color.white;
		MainGUI.alignment = TextAnchor.MiddleCenter;
		// Centres a 0.5w by 0.1w label: left = 0.5w - 0.25w, top = 0.5h - 0.05w.
		GUI.Label (new Rect(0.5f*w-0.5f*w*0.5f, 0.5f*h-0.1f*w*0.5f, 0.5f*w, 0.1f*w), "Loading...", MainGUI);
	}
	
	// save the Player's Coins
	public virtual void SaveCoins () {
		// Adds this run's coins to the stored total; a missing key reads as 0. Example: stored 300
		// plus 45 collected stores 345.
		int totalCoins = GameControl.coins + PlayerPrefs.GetInt(GameControl.COINS_KEY);
		PlayerPrefs.SetInt (GameControl.COINS_KEY, totalCoins);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Draws score, coins, pause and camera buttons, health bar, boost button and speedometer each
	/// OnGUI pass while RUNNING.
	/// </summary>
	public virtual void ShowHUD () {

		bool isSelected = GameControl.isBoosted;

		MainGUI.fontSize = GameControl.GetFontSize (25);
		MainGUI.fontStyle = FontStyle.Bold;
		MainGUI.alignment = TextAnchor.MiddleCenter;
		GUI.DrawTexture (new Rect (0, 0, w,(0.2f*w)), HudBg1);
		GUI.Label (new Rect (	0.5f*w, 	0.02f*h, 	0.19f*w, 	0.1f*h), "" + GameControl.score, MainGUI);
		
		GUI.Label (new Rect (	0.75f*w, 	0.02f*h, 	0.16f*w, 	0.1f*h), "" + GameControl.coins, MainGUI);
		
		if (GUI.Button(new Rect(0.94f*w, 0.02f*h, 0.05f*w, 0.05f*w), "", PauseBtnStyle))
		{
			// The pause-button ad request happens at most once per scene, since
			// isDeathchartboostAds is only reset by reloading the component.
			if (isDeathchartboostAds)
			{
				AdsManager.Instance.ShowUnityaddAndHeyzapp();
				print("show heyzap");
				isDeathchartboostAds = false;
			}

			AudioListener.pause = true;
			StartAnimation = true;
			
			GameState = GameStates.PAUSED;
			
			// Starts the background fade; ShowPauseDialog then tweens it up to full alpha.
			LeanTween.alpha (DialogsBgRect, 0, 0.5f);
		}
		
		if (GUI.Button (new Rect (0.006f*w, 0.02f*h, 0.05f*w, 0.05f*w), "", CameraBtnStyle))
		{
			// Toggles between a close view (height 12, distance 20) and a high view (height 50,
			// distance 15); after a crash it always returns to the close view.
			if (cameraScript.height == 12 && !GameControl.GetInstance ().isCrashed)
			{
				cameraScript.height = 50;
				cameraScript.distance = 15;
			}
			else 
			{
				cameraScript.height = 12;
				cameraScript.distance = 20;
			}
		}

        //player hp
		if (0.4f * Screen.width - 0.4f * Screen.width * PlayerCar_Script.total_collision / PlayerCar_Script.maxCollision<= 0)
		{
			PlayerCar_Script.total_collision = PlayerCar_Script.maxCollision;
		}

		// Bar width is 0.23w times (1 - total_collision / maxCollision); e.g. 35 of 100 gives
		// 0.23w * 0.65, about 0.15w. Above 70 the low-health style is used.
		if (PlayerCar_Script.total_collision<=70){
			GUI.Box (new Rect (0.17f*Screen.width, 0.05f*Screen.height, 0.23f*Screen.width-0.23f*Screen.width*PlayerCar_Script.total_collision/PlayerCar_Script.maxCollision, 0.04f*Screen.height), "", health_color);
		}
		else{
			GUI.Box (new Rect (0.17f*Screen.width, 0.05f*Screen.height, 0.23f*Screen.width-0.23f*Screen.width*PlayerCar_Script.total_collision/PlayerCar_Script.maxCollision, 0.04f*Screen.height), "", health_low_color);
		}
      
     

		if (isSelected)
		{
        GUI.DrawTexture(BoostBtnRect, BoostBtnSelectedTex);
      };
        if (!isSelected)
        {
            GUI.DrawTexture(BoostBtnRect, BoostBtnTex);
        };


        // The speedometer uses a fixed 200-pixel box, so it does not scale with screen size.
        GUI.BeginGroup (new Rect(0.03f*w,0.65f*h,200,200));
		Rect SpeedOMeterRect = new Rect(0,0,200,200);
		GUI.DrawTexture(SpeedOMeterRect, SpeedOMeter);
		
		Rect NeedleRect = new Rect(94, 25, 12,80);
		Vector2 pivot = new Vector2(99.5f, 99.5f);
		// Angle is 0.78 degrees per speed unit starting from -140: speed 0 gives -140, speed 100
		// gives -62, speed 180 gives about 0.4.
		GUIUtility.RotateAroundPivot((currentSpeed*0.78f)-140, pivot);
		Matrix4x4 matrixBackup = GUI.matrix;
		GUI.DrawTexture(NeedleRect, SpeedMeterNeedle);
		
		GUI.matrix = matrixBackup;//restore matrix before calling GUI.EndGroup
		
		GUI.EndGroup ();





	}
	#endregion
	
	#region WebService Data
	
	// Creates a player Entity at servers 
	public virtual IEnumerator CreatePlayer (string PName) {

		// Posts the name and current score to create a remote player; the XML reply is checked for
		// an error element.
		string url = "https://api.scoreoid.com/v1/createPlayer";
		
		WWWForm form = new WWWForm();
		
		form.AddField ("api_key", "YOUR_SCOREOID_API_KEY");
		form.AddField ("game_id", "YOUR_SCOREOID_GAME_ID");
		form.AddField ("response", "xml");
		form.AddField ("username", PName);
		form.AddField ("score", GameControl.score);
		form.AddField ("unique_id", "2"); 
		
		WWW www = new WWW(url, form);
		yield return www;
		
		if (www.error == null) {
			
			// Parse xml to find out if we are getting any errors such "User with that username already exist"
			System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
			// A null resolver keeps LoadXml from fetching external resources referenced by the
			// reply.
			xml.XmlResolver = null;
			xml.LoadXml (www.text); //load the file.
			System.Xml.XmlNodeList NodesLst = xml.GetElementsByTagName("error");
			
			if (NodesLst.Count > 0) {
				
				string Error = NodesLst[0].InnerText;
				
				// Only this exact error text reopens the name dialog with a message; any other
				// error text leaves the dialog state unchanged.
				if (Error.Equals ("A player with that username already exists")){
					
					ShowDialog = true;
					lblString = PName + " already exists enter another name.";
				}
				
			} else {
				
				Debug.Log ("Request Completed!: " + www.text);
				// On success, stores the PlayerName field rather than the PName argument, and
				// marks the player as existing.
				PlayerPrefs.SetString(GameControl.PLAYER_NAME_KEY, PlayerName);
				PlayerPrefs.SetInt(GameControl.PLAYER_EXISTS_KEY, 1);
				PlayerPrefs.Save();
				MainDialog = true;
			}
			
		} else {
			Debug.Log ("WWW Error: " + www.error);
		}
	}
	
	// Sends a score to the server
	public virtual IEnumerator SendScore (string PName) {
		
		Debug.Log ("Sending Score");
		
		// Posts GameControl.score as it is when the request is built, under the given name.
		string url = "https://api.scoreoid.com/v1/createScore";
		
		WWWForm form = new WWWForm();
		
		form.AddField ("api_key", "YOUR_SCOREOID_API_KEY");
		form.AddField ("game_id", "YOUR_SCOREOID_GAME_ID");
		form.AddField ("response", "xml");
		form.AddField ("username", PName);
		form.AddField ("score", GameControl.score);
		
		WWW www = new WWW(url, form);
		yield return www;
		
		if (www.error == null)
			
			Debug.Log ("request completed!: " + www.text);
		else
			Debug.Log ("WWW Error: " + www.error);
		
	}
	
	// Gets a player from the server
	public virtual IEnumerator GetPlayer () {
		
		// Looks up a fixed username; the reply is only logged.
		string url = "https://api.scoreoid.com/v1/getPlayer";
		
		WWWForm form = new WWWForm();
		
		form.AddField ("api_key", "YOUR_SCOREOID_API_KEY");
		form.AddField ("game_id", "YOUR_SCOREOID_GAME_ID");
		form.AddField ("response", "xml");
		form.AddField ("username", "DefaultPlayer");
		
		WWW www = new WWW(url, form);
		yield return www;
		
		if (www.error == null)
			
			Debug.Log ("request completed!: " + www.text);
		else
			Debug.Log ("WWW Error: " + www.error);
		
	}
	
	// Gets the Best Score for the game
	public virtual IEnumerator GetBestScore () {
		
		// Requests the single highest score, ordered by score, and caches its player name and
		// value in PlayerPrefs.
		string url = "https://api.scoreoid.com/v1/getBestScores";
		
		WWWForm form = new WWWForm();
		
		form.AddField ("api_key", "YOUR_SCOREOID_API_KEY");
		form.AddField ("game_id", "YOUR_SCOREOID_GAME_ID");
		form.AddField ("response", "xml");
		form.AddField ("order_by", "score");
		form.AddField ("limit", "1");
		
		WWW www = new WWW(url, form);
		yield return www;
		
		if (www.error == null) {
			
			Debug.Log ("request completed!: " + www.text);
			
			System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
			xml.XmlResolver = null;
			xml.LoadXml (www.text); //load the file.
			
			// Expects at least one player element and one score element, each carrying the named
			// attribute.
			string game_player = xml.GetElementsByTagName("player")[0].Attributes.GetNamedItem("username").Value;
			int game_bestscore = int.Parse(xml.GetElementsByTagName("score")[0].Attributes.GetNamedItem("score").Value);
			
			PlayerPrefs.SetString(GameControl.GAME_BESTSCORED_PLAYER_KEY, game_player);
			PlayerPrefs.SetInt(GameControl.GAME_BESTSCORE_KEY, game_bestscore);
			
			PlayerPrefs.Save();
		} else
			Debug.Log ("WWW Error: " + www.error);
	}


	/// <summary>
	/// Raises total_collision by one per tick while it is at most maxCollision; the first tick that
	/// finds it above the maximum stops the repeating invoke.
	/// </summary>
	public virtual void DecreaseFuel () {
		if (PlayerCar_Script.total_collision <= PlayerCar_Script.maxCollision)
		PlayerCar_Script.total_collision++;
		else 
		CancelInvoke ("DecreaseFuel");


	}

	/// <summary>
	/// Treats an all-zero local IP address as having no network.
	/// </summary>
	public virtual bool CheckInternet () 
	{ return Network.player.ipAddress != "0.0.0.0"; }

	#endregion
	
	#endregion
}
