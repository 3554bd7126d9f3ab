/*
 * Runs the car selection screen: it loads the saved coin total, shows one of three car objects and
 * spins it, and draws an immediate-mode GUI whose previous and next buttons cycle through the
 * cars. The choice lives in the static GameControl.PlayerCar string, which Start reads to pick the
 * shown car and each button press rewrites, after which SelectedCar is looked up again by that
 * name. A car is locked while the coin total is below its price; locked cars get an overlay and no
 * race button, and the back and race buttons load scenes 1 and 3.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectionMenuScript : MonoBehaviour
{
	/// <summary>
	/// Defaults describe the starting car; the two prices are the coin totals the other two cars
	/// need.
	/// </summary>
	public SelectionMenuScript()
	{
		CarName = "Ferrarienzo";
		CarStatus = "Top Speed 260 km/h";
		MurcilagoCoins = 800;
		RoadStreamCoins = 1500;
	}

	public virtual void Start()
	{
		print("show heyzap");
		w = Screen.width;
		h = Screen.height;
		// The first-start key reads "false" after any earlier run; otherwise this run sets it and
		// stores a zero coin total, leaving CoinsCollected at its default 0.
		if (PlayerPrefs.GetString(GameControl.FIRST_START_KEY) == "false")
		{
			CoinsCollected = PlayerPrefs.GetInt(GameControl.COINS_KEY, 0);
		}
		else
		{
			PlayerPrefs.SetString(GameControl.FIRST_START_KEY, "false");
			PlayerPrefs.SetInt(GameControl.COINS_KEY, 0);
			PlayerPrefs.Save();
		}
		// Textures come by name from a Resources folder; previous and next share one image for
		// hover and active, while back and race use one image in all states.
		CarTitleFrame = Resources.Load("score bar") as Texture;
		LockedTex = Resources.Load("Locked") as Texture;
		LoadingTex = Resources.Load("LoadingBg") as Texture;
		CoinsBarTex = Resources.Load("CoinsBar") as Texture;
		ButtonsBarTex = Resources.Load("bar") as Texture;
		PrevBtnStyle.normal.background = Resources.Load("PrevOff") as Texture2D;
		PrevBtnStyle.hover.background = Resources.Load("PrevOn") as Texture2D;
		PrevBtnStyle.active.background = Resources.Load("PrevOn") as Texture2D;
		NextBtnStyle.normal.background = Resources.Load("NextOff") as Texture2D;
		NextBtnStyle.hover.background = Resources.Load("NextOn") as Texture2D;
		NextBtnStyle.active.background = Resources.Load("NextOn") as Texture2D;
		BackBtnStyle.normal.background = Resources.Load("back") as Texture2D;
		BackBtnStyle.hover.background = Resources.Load("back") as Texture2D;
		BackBtnStyle.active.background = Resources.Load("back") as Texture2D;
		StartBtnStyle.normal.background = Resources.Load("race") as Texture2D;
		StartBtnStyle.hover.background = Resources.Load("race") as Texture2D;
		StartBtnStyle.active.background = Resources.Load("race") as Texture2D;
		// The car object must be found under the name in PlayerCar; the branches below show only
		// that car and, for the two priced cars, set the title and either the top speed or the
		// unlock cost. If PlayerCar matches none of the three names, the objects keep their scene
		// state and the defaults stand.
		SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
		if (GameControl.PlayerCar == "Ferrarienzo")
		{
			FerrariEnzo.SetActive(true);
			Murcilago.SetActive(false);
			RoadStream.SetActive(false);
		}
		if (GameControl.PlayerCar == "Murcilago")
		{
			FerrariEnzo.SetActive(false);
			Murcilago.SetActive(true);
			RoadStream.SetActive(false);
			CarName = "Murcilago";
			CarStatus = CoinsCollected >= MurcilagoCoins ? "Top Speed 280 km/h" : "Get " + MurcilagoCoins + " Coins to unlock this Car";
		}
		if (GameControl.PlayerCar == "RoadStream")
		{
			FerrariEnzo.SetActive(false);
			Murcilago.SetActive(false);
			RoadStream.SetActive(true);
			CarName = "RoadStream";
			CarStatus = CoinsCollected >= RoadStreamCoins ? "Top Speed 300 km/h" : "Get " + RoadStreamCoins + " Coins to unlock this Car";
		}
	}

	public virtual void Update()
	{
		// Turns the shown car half a degree about its own up axis each frame, so the spin rate
		// follows the frame rate.
		SelectedCar.Rotate(Vector3.up * 0.5f, Space.Self);
	}

	public virtual void OnGUI()
	{
		// Layout is in fractions of the w and h captured in Start. The title panel is 0.8h wide
		// and centred: on 1920x1080 it is 864 wide, starting at x 960 - 432 = 528, and 162 tall.
		float width = 0.8f * h;
		Rect titleRect = new Rect(0.5f * w - 0.8f * h * 0.5f, 0 * h, width, 0.15f * h);
		GUI.BeginGroup(titleRect);
		int titleWidth = (int) titleRect.width;
		int titleHeight = (int) titleRect.height;
		GUI.DrawTexture(new Rect(0, 0, titleWidth, titleHeight), CarTitleFrame);
		// MainGUI is shared by every label, so size, colour and alignment are set again before
		// each one.
		MainGUI.fontSize = GameControl.GetFontSize(18);
		MainGUI.normal.textColor = Color.white;
		MainGUI.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(0.1f * titleWidth, 0.03f * titleHeight, 0.8f * titleWidth, 0.1f * titleWidth), CarName, MainGUI);
		MainGUI.fontSize = GameControl.GetFontSize(40);
		MainGUI.normal.textColor = Color.yellow;
		GUI.Label(new Rect(0.05f * titleWidth, 0.35f * titleHeight, 0.9f * titleWidth, 0.1f * titleWidth), CarStatus, MainGUI);
		GUI.EndGroup();
		// Previous cycles default car, 1500-coin car, 800-coin car, then back to default; Next
		// below runs the other way. The nested else branches give one step per click: with flat
		// ifs, the rewritten PlayerCar would match a later test and step again in the same press.
		if (GUI.Button(new Rect(0.005f * w, 0.4f * h, 0.1f * w, 0.11f * w), string.Empty, PrevBtnStyle))
		{
			print(CoinsCollected);
			if (GameControl.PlayerCar == "Ferrarienzo")
			{
				FerrariEnzo.SetActive(false);
				RoadStream.SetActive(true);
				GameControl.PlayerCar = "RoadStream";
				SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
				CarName = "RoadStream";
				// With 1200 coins, for example, this car is locked and the status shows its 1500
				// cost, while the 800-coin car would be open.
				if (CoinsCollected >= RoadStreamCoins)
				{
					isLocked = false;
					CarStatus = "Top Speed 300 km/h";
				}
				else
				{
					isLocked = true;
					CarStatus = "Get " + RoadStreamCoins + " Coins to unlock this Car";
				}
			}
			else
			{
				if (GameControl.PlayerCar == "RoadStream")
				{
					RoadStream.SetActive(false);
					Murcilago.SetActive(true);
					GameControl.PlayerCar = "Murcilago";
					SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
					CarName = "Murcilago";
					if (CoinsCollected >= MurcilagoCoins)
					{
						isLocked = false;
						CarStatus = "Top Speed 280 km/h";
					}
					else
					{
						isLocked = true;
						CarStatus = "Get " + MurcilagoCoins + " Coins to unlock this Car";
					}
				}
				else
				{
					if (GameControl.PlayerCar == "Murcilago")
					{
						// The default car has no price, so moving to it always clears the lock.
						isLocked = false;
						Murcilago.SetActive(false);
						FerrariEnzo.SetActive(true);
						GameControl.PlayerCar = "Ferrarienzo";
						SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
						CarName = "Ferrarienzo";
						CarStatus = "Top Speed 260 km/h";
					}
				}
			}
		}
		if (GUI.Button(new Rect(w - 0.1f * w - 0.01f * w, 0.4f * h, 0.1f * w, 0.11f * w), string.Empty, NextBtnStyle))
		{
			if (GameControl.PlayerCar == "Ferrarienzo")
			{
				FerrariEnzo.SetActive(false);
				Murcilago.SetActive(true);
				GameControl.PlayerCar = "Murcilago";
				SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
				CarName = "Murcilago";
				if (CoinsCollected >= MurcilagoCoins)
				{
					isLocked = false;
					CarStatus = "Top Speed 280 km/h";
				}
				else
				{
					isLocked = true;
					CarStatus = "Get " + MurcilagoCoins + " Coins to unlock this Car";
				}
			}
			else
			{
				if (GameControl.PlayerCar == "Murcilago")
				{
					Murcilago.SetActive(false);
					RoadStream.SetActive(true);
					GameControl.PlayerCar = "RoadStream";
					SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
					CarName = "RoadStream";
					if (CoinsCollected >= RoadStreamCoins)
					{
						isLocked = false;
						CarStatus = "Top Speed 300 km/h";
					}
					else
					{
						isLocked = true;
						CarStatus = "Get " + RoadStreamCoins + " Coins to unlock this Car";
					}
				}
				else
				{
					if (GameControl.PlayerCar == "RoadStream")
					{
						isLocked = false;
						RoadStream.SetActive(false);
						FerrariEnzo.SetActive(true);
						GameControl.PlayerCar = "Ferrarienzo";
						SelectedCar = GameObject.Find(GameControl.PlayerCar).transform;
						CarName = "Ferrarienzo";
						CarStatus = "Top Speed 260 km/h";
					}
				}
			}
		}
		// Top-left coin display: a bar, a 0.04w square coin icon, and the total as a label.
		GUI.DrawTexture(new Rect(0, 0, 0.18f * w, 0.12f * h), ButtonsBarTex);
		GUI.DrawTexture(new Rect(0.01f * w, 0.04f * h, 0.04f * w, 0.04f * w), CoinsBarTex);
		MainGUI.fontSize = GameControl.GetFontSize(22);
		MainGUI.normal.textColor = Color.white;
		MainGUI.alignment = TextAnchor.MiddleLeft;
		GUI.Label(new Rect(0.06f * w, 0, 0.1f * w, 0.1f * w), "" + CoinsCollected, MainGUI);
		// The bottom bar spans the full width and is 0.15h tall, starting 0.17h above the bottom.
		// Its buttons are squares with side barHeight.
		Rect bottomBarRect = new Rect(0, h - 0.17f * h, w, 0.15f * h);
		GUI.BeginGroup(bottomBarRect);
		int barWidth = (int) bottomBarRect.width;
		int barHeight = (int) bottomBarRect.height;
		// Inside the group, coordinates are relative to the bottom bar; back sits 4% in from its
		// left edge.
		if (GUI.Button(new Rect(0.04f * barWidth, 0, barHeight, barHeight), string.Empty, BackBtnStyle))
		{
			Application.LoadLevel(1);
		}
		// An unaffordable car gets no race button at all; the lock flag is also set here each
		// pass, so the overlay follows the current choice.
		if ((GameControl.PlayerCar == "Murcilago" && (CoinsCollected < MurcilagoCoins)) || (GameControl.PlayerCar == "RoadStream" && (CoinsCollected < RoadStreamCoins)))
		{
			isLocked = true;
		}
		else
		{
			if (GUI.Button(new Rect(barWidth - 0.15f * barWidth, 0, barHeight, barHeight), string.Empty, StartBtnStyle))
			{
				// Setting isLoading lets the rest of this pass draw the loading screen.
				isLocked = false;
				isLoading = true;
				Application.LoadLevel(3);
			}
		}
		// Begin and end calls pair up: the first EndGroup closes this inner group, the second
		// closes the bottom bar.
		Rect centerGroupRect = new Rect(0.4f * barWidth, 0.12f * barHeight, 0.2f * barWidth, 0.06f * barWidth);
		GUI.BeginGroup(centerGroupRect);
		GUI.EndGroup();
		GUI.EndGroup();
		if (isLocked)
		{
			// The lock overlay is 0.29w by 0.4w and centred; both sides scale with width.
			GUI.DrawTexture(new Rect(w * 0.5f - 0.29f * w * 0.5f, h * 0.5f - 0.4f * w * 0.5f, 0.29f * w, 0.4f * w), LockedTex);
		}
		if (isLoading)
		{
			ShowLoading();
		}
	}

	public virtual void ShowLoading()
	{
		// Covers the screen with the loading texture and label; OnGUI calls this, and so
		// ShowInterstitial, on every pass while isLoading is true.
		GUI.DrawTexture(new Rect(0, 0, w, h), LoadingTex);
		MainGUI.fontSize = GameControl.GetFontSize(10);
		MainGUI.normal.textColor = Color.white;
		MainGUI.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(0.5f * w - 0.5f * w * 0.5f, 0.5f * h - 0.1f * w * 0.5f, 0.5f * w, 0.1f * w), "Loading...", MainGUI);
		AdsManager.Instance.ShowInterstitial();
	}

	/// <summary>
	/// Screen size in pixels, read once in Start; layout keeps these values if the resolution later
	/// changes.
	/// </summary>
	private int w;
	private int h;
	public GameObject FerrariEnzo;
	public GameObject Murcilago;
	public GameObject RoadStream;
	public GUIStyle MainGUI;
	public GUIStyle PrevBtnStyle;
	public GUIStyle NextBtnStyle;
	public GUIStyle BackBtnStyle;
	public GUIStyle StartBtnStyle;
	private Texture CoinsBarTex;
	private Texture LoadingTex;
	private Texture LockedTex;
	private Texture PrevBtnTex;
	private Texture PrevSelectedBtnTex;
	private Texture NextBtnTex;
	private Texture NextSelectedBtnTex;
	private Texture BackBtnTex;
	private Texture BackSelectedBtnTex;
	private Texture StartBtnTex;
	private Texture StartSelectedBtnTex;
	private Texture CarTitleFrame;
	private Texture ButtonsBarTex;
	private string CarName;
	private string CarStatus;
	private int CoinsCollected;
	private bool isLocked;
	private bool isLoading;
	private int MurcilagoCoins;
	private int RoadStreamCoins;
	private Transform SelectedCar;
}
