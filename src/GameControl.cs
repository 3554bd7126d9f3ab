using System;
using UnityEngine;

public enum GameStates { RUNNING, PAUSED, OVER, LOADING }

public enum PlayerCars { FERRARIENZO, MURCILAGO, ROADSTREAM }

public enum CarDirection { Normal, Right, Left }

public enum CarPosition { Center, Left, Right }

/// <summary>
/// The game's state shared by every scene: saved-data keys, the chosen car, the run's counters, the
/// traffic lanes and the speed limits of the car being driven.
/// </summary>
public class GameControl
{
	// PlayerPrefs keys
	public const string FIRST_START_KEY = "FirstStart";
	public const string COINS_KEY = "Coins";
	public const string BEST_SCORE_KEY = "BestScore";
	public const string GAME_BESTSCORE_KEY = "GameBestScore";
	public const string GAME_BESTSCORED_PLAYER_KEY = "GameBestScoredPlayer";
	public const string PLAYER_NAME_KEY = "PlayerName";
	public const string PLAYER_EXISTS_KEY = "PlayerExists";

	// The name of the chosen car's scene object; Ferrarienzo is the free car.
	public static string PlayerCar = "Ferrarienzo";

	// The run's counters
	public static int coins;
	public static int score;
	public static bool isBoosted;
	public static bool NosCollected;

	// Lanes of the traffic
	public static float TruckPosRight = -43.2185f;
	public static float TruckPosLeft = -72.46499f;
	public static float TruckPosCenter = -58.78091f;
	public static float CarPosRight = -72.94198f;
	public static float CarPosLeft = -32.33994f;
	public static float CarPosCenter = -58.72127f;
	public static float TruckPosY = 0.0f;
	public static float CarPosY = 0.0f;

	private static GameControl instance;

	public bool isCrashed;
	public bool VolumeOn = true;
	public int Speed;
	public int NormalSpeed;
	public int TopSpeed;

	public static GameControl GetInstance()
	{
		if (instance == null)
			instance = new GameControl();
		return instance;
	}

	public virtual void SetSpeedLimits(int normal, int top)
	{
		NormalSpeed = normal;
		TopSpeed = top;
		Speed = normal;
	}

	public virtual void AddScore(int points)
	{
		score += points;
	}

	public virtual void ResetGameData()
	{
		coins = 0;
		score = 0;
		isBoosted = false;
		NosCollected = false;
	}

	// Font sizes are given for a 640-pixel-high screen.
	public static int GetFontSize(int size)
	{
		return (int) (size * Screen.height / 640f);
	}
}
