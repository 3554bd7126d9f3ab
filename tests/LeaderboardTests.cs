/*
 * Runs GameGUI's leaderboard requests against a LeaderboardServer started for each test instance.
 * The constructor points LEADERBOARD_URL at that server, the stub WWW sends every form there, and
 * Dispose clears the variable before stopping the server. Tests start the race scene, then check
 * what reached PlayerPrefs, what GameGUI printed, or private GameGUI fields read by reflection.
 * The offline test clears the variable itself, to check that nothing is sent and the game-over
 * dialog still appears.
 */
using System;
using System.Reflection;
using Leaderboard;
using UnityEngine;
using Xunit;

// GameGUI's requests to the leaderboard stand-in started on this machine.
public class LeaderboardTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own server.
	/// </summary>
	readonly LeaderboardServer server = new LeaderboardServer();

	public LeaderboardTests()
	{
		Environment.SetEnvironmentVariable("LEADERBOARD_URL", server.Url);
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("LEADERBOARD_URL", null);
		server.Dispose();
	}

	static GameGUI Gui
	{
		// Needs a loaded scene that has a GameGUI, so call it only after Game.Start; the first one
		// found is used.
		get { return (GameGUI) UnityEngine.Object.FindObjectsOfType(typeof(GameGUI))[0]; }
	}

	// Runs the coroutine on GameGUI as the engine does, and gives what it printed.
	static string Run(Func<GameGUI, System.Collections.IEnumerator> request)
	{
		return Game.Printed(() =>
		{
			Gui.StartCoroutine(request(Gui));
			Host.Frame();
		});
	}

	[Fact]
	public void TheRaceStartStoresTheGamesBestScoreAndPlayer()
	{
		WWWForm form = new WWWForm();
		form.AddField("username", "Ann");
		form.AddField("score", 99999);
		// The stub keeps only the path of this url, so the score lands on the local server as the
		// best score that the next race start reads back.
		Assert.Null(new WWW("https://api.scoreoid.com/v1/createScore", form).error);
		Game.Start(3);
		Host.Frame();
		Assert.Equal(99999, PlayerPrefs.GetInt(GameControl.GAME_BESTSCORE_KEY));
		Assert.Equal("Ann", PlayerPrefs.GetString(GameControl.GAME_BESTSCORED_PLAYER_KEY));
	}

	[Fact]
	public void ANewPersonalBestIsSentUnderTheDeviceIdAndReadBackAtTheNextStart()
	{
		Game.Start(3);
		Host.Run(1);
		Game.Crash();
		int score = GameControl.score;
		Game.Click("GORestartOff");
		Host.Run(0.1f);
		Assert.Equal(score, PlayerPrefs.GetInt(GameControl.GAME_BESTSCORE_KEY));
		Assert.Equal(SystemInfo.deviceUniqueIdentifier, PlayerPrefs.GetString(GameControl.GAME_BESTSCORED_PLAYER_KEY));
	}

	[Fact]
	public void CreatePlayerStoresANewNameAndReopensTheNamePromptForATakenOne()
	{
		Game.Start(3);
		Run(gui => gui.CreatePlayer("Player 1"));
		Assert.Equal("Player 1", PlayerPrefs.GetString(GameControl.PLAYER_NAME_KEY));
		Assert.Equal(1, PlayerPrefs.GetInt(GameControl.PLAYER_EXISTS_KEY));
		Run(gui => gui.CreatePlayer("Player 1"));
		FieldInfo prompt = typeof(GameGUI).GetField("lblString", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.Equal("Player 1 already exists enter another name.", prompt.GetValue(Gui));
		Assert.True((bool) typeof(GameGUI).GetField("ShowDialog", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Gui));
	}

	[Fact]
	public void GetPlayerAnswers()
	{
		Game.Start(3);
		Run(gui => gui.CreatePlayer("DefaultPlayer"));
		Assert.Contains("request completed!: <player username=\"DefaultPlayer\"", Run(gui => gui.GetPlayer()));
	}

	[Fact]
	public void OfflineNothingIsSentAndTheGameGoesOn()
	{
		Environment.SetEnvironmentVariable("LEADERBOARD_URL", null);
		string printed = Game.Printed(() =>
		{
			Game.Start(3);
			Host.Run(1);
			Game.Crash();
		});
		Assert.Contains("WWW Error: ", printed);
		Assert.DoesNotContain("Sending Score", printed);
		Assert.Equal(GameControl.score, PlayerPrefs.GetInt(GameControl.BEST_SCORE_KEY));
		Assert.NotNull(Game.Drawn("GameOverBg"));
	}
}
