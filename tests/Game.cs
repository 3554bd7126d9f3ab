using System;
using System.IO;
using System.Linq;
using UnityEngine;

// The engine and the game's statics are shared, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's game and plays it as a person would.
static class Game
{
	// A fresh start in that scene, with nothing saved (no PlayerPrefs file), after its first frame.
	public static void Start(int scene, string car = "Ferrarienzo")
	{
		Program.Boot(null, 1);
		GameControl.PlayerCar = car;
		GameControl.GetInstance().VolumeOn = true;
		GameControl.GetInstance().ResetGameData();
		PlayerCar_Script.total_collision = 0;
		Host.LoadScene(scene);
		Host.Frame();
	}

	// The first draw of the last frame with that text or image, or null.
	public static DrawCall Drawn(string textOrImage)
	{
		return Host.Drawn.FirstOrDefault(d => d.text == textOrImage || d.image == textOrImage);
	}

	public static void Click(string textOrImage)
	{
		Rect r = Drawn(textOrImage).rect;
		Host.Click(r.x + r.width / 2, r.y + r.height / 2);
		Host.Frame();
	}

	// Damage at the maximum in the race, then the game-over dialog.
	public static void Crash()
	{
		PlayerCar_Script.total_collision = PlayerCar_Script.maxCollision - 1;
		Host.Hit(GameControl.PlayerCar, "Collider1");
		Host.Run(1.5f);
	}

	// What the action printed.
	public static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
