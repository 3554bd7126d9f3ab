/*
 * Checks the title, menu and car-selection scenes by drawing frames and clicking the centres of
 * drawn rects. Some tests add their own ButtonController objects, wired to a Counter component, to
 * see which actions call a method by name. Results are read from the last frame's draw calls, from
 * printed lines for adverts and opened URLs, from PlayerPrefs and from Application.loadedLevel.
 * Selection prepares the saved coins before the car selection is loaded.
 */
using UnityEngine;
using Xunit;
using Actions = ButtonController.ButtonActions;

// The title (scene 0), the main menu (scene 1) and the car selection (scene 2).
public class MenuTests
{
	/// <summary>
	/// Receives the method calls of the test buttons, and calls counts how often Count ran.
	/// </summary>
	class Counter : MonoBehaviour
	{
		public int calls;

		public void Count()
		{
			calls++;
		}
	}

	/// <summary>
	/// The object is named after the texture, and the texture is loaded from Resources under that
	/// name, so Game.Drawn and Game.Click find the button by that name.
	/// </summary>
	static ButtonController Button(Actions action, string sceneNameOrURL, string texture, GameObject classReference)
	{
		ButtonController button = new GameObject(texture).AddComponent<ButtonController>();
		button.action = action;
		button.SceneNameOrURL = sceneNameOrURL;
		button.ClassReference = classReference;
		button.guiTexture.texture = Resources.Load(texture) as Texture;
		button.scale = new Rect(0, 0, 100, 100);
		return button;
	}

	/// <summary>
	/// Starting at the title resets the game. Setting FIRST_START_KEY to false keeps the car
	/// selection from zeroing the coins, which AFirstRunSetsTheSavedCoinsTo0 shows happens
	/// otherwise.
	/// </summary>
	static void Selection(int coins)
	{
		Game.Start(0);
		PlayerPrefs.SetString(GameControl.FIRST_START_KEY, "false");
		PlayerPrefs.SetInt(GameControl.COINS_KEY, coins);
		Host.LoadScene(2);
		Host.Frame();
	}

	[Fact]
	public void TheTitleButtonIsLaidOutForTheDesignGrowsUnderTheFingerAndLoadsTheMenuOnRelease()
	{
		Game.Start(0);
		Rect r = Game.Drawn("play").rect;
		Assert.Equal("528,304 225x112", r.ToString());
		// A touch held inside the button enlarges it in the next frame, and only the release loads
		// scene 1.
		Host.Touch(r.x + 10, r.y + 10);
		Host.Frame();
		Assert.True(Game.Drawn("play").rect.width > r.width);
		Host.Release();
		Host.Frame();
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ButtonsOpenAUrlOrCallAMethodOnAnotherObject()
	{
		Game.Start(0);
		Counter counter = new GameObject("Counter").AddComponent<Counter>();
		Button(Actions.OpenURL, "http://example.invalid/", "more", null).scale.x = 200;
		Button(Actions.CallFuntion, "Count", "Camera", counter.gameObject);
		Host.Frame();
		Assert.Contains("OpenURL http://example.invalid/", Game.Printed(() => Game.Click("more")));
		Game.Click("Camera");
		Assert.Equal(1, counter.calls);
	}

	[Fact]
	public void PauseAndResumeButtonsSetTheTimeScaleAndOnlyTheOneThatAppliesShows()
	{
		Game.Start(0);
		Counter counter = new GameObject("Counter").AddComponent<Counter>();
		// Only the pause button does the additional work, so Count runs on pause; calls staying at
		// 1 after resume shows it does not run on resume.
		Button(Actions.PauseGame, "Count", "Pause", counter.gameObject).doAdditionalWork = true;
		Button(Actions.ResumeGame, "Count", "ResumeOff", counter.gameObject);
		Host.Frame();
		Assert.Null(Game.Drawn("ResumeOff"));
		Game.Click("Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, counter.calls);
		Host.Frame();
		Assert.Null(Game.Drawn("Pause"));
		Game.Click("ResumeOff");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, counter.calls);
		Host.Frame();
		Assert.Null(Game.Drawn("ResumeOff"));
		Assert.NotNull(Game.Drawn("Pause"));
	}

	[Fact]
	public void PlayShowsLoadingHidesTheBannerAndLoadsTheCarSelection()
	{
		Game.Start(1);
		string printed = Game.Printed(() => Game.Click("play"));
		Assert.NotNull(Game.Drawn("Loading..."));
		Assert.Contains("Ads: hide banner", printed);
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void TheSoundToggleTurnsTheVolumeAndTheAudioPauseOffAndOn()
	{
		Game.Start(1);
		Host.Frame();
		Game.Click("sound");
		Host.Frame();
		Assert.False(GameControl.GetInstance().VolumeOn);
		Assert.True(AudioListener.pause);
		Game.Click("sound_off");
		Host.Frame();
		Assert.True(GameControl.GetInstance().VolumeOn);
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void MoreAppsOpensTheStore()
	{
		Game.Start(1);
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer", Game.Printed(() => Game.Click("more")));
	}

	[Fact]
	public void EscapeOpensTheExitDialogWithOneAdvertNoClosesItAndYesQuits()
	{
		Game.Start(1);
		string printed = Game.Printed(() =>
		{
			Host.Key(KeyCode.Escape);
			Host.Frame();
			Host.Key(KeyCode.Escape);
			Host.Frame();
		});
		// Two pieces after splitting means the advert line was printed exactly once for the two
		// Escape presses.
		Assert.Equal(2, printed.Split("Ads: show StartApp advert").Length);
		Assert.NotNull(Game.Drawn("exit-bg"));
		Assert.Contains("Ads: show banner at top", Game.Printed(() => Game.Click("exit-cancel-off")));
		Host.Frame();
		Assert.Null(Game.Drawn("exit-bg"));
		Assert.Contains("Ads: show StartApp advert", Game.Printed(() =>
		{
			Host.Key(KeyCode.Escape);
			Host.Frame();
		}));
		Game.Click("exit-yes-off");
		Assert.True(Host.Quit);
	}

	[Fact]
	public void TheBackdropCarDrivesToTheEndAndBackUnderItsCapWhileTheCameraCirclesIt()
	{
		Game.Start(1);
		Rigidbody car = GameObject.Find("MenuCar").rigidbody;
		Host.Run(3);
		// After 3 seconds the backdrop car holds 20 on z, and hitting EndCollider turns it to -20.
		Assert.Equal(20, car.velocity.z, 2);
		Host.Hit("MenuCar", "EndCollider");
		Host.Run(4);
		Assert.Equal(-20, car.velocity.z, 2);
		Transform camera = GameObject.Find("Main Camera").transform;
		float angle = camera.rotation.eulerAngles.y;
		Host.Frame();
		// The camera turns 1 degree of yaw a frame, and the modulo covers the wrap, so 359.5 is
		// expected to become 0.5.
		Assert.Equal((angle + 1) % 360, camera.rotation.eulerAngles.y, 1);
	}

	[Fact]
	public void NextAndPrevCycleTheCarsAndALockedCarShowsItsPriceAndNoRaceButton()
	{
		Game.Start(2);
		Assert.NotNull(Game.Drawn("Top Speed 260 km/h"));
		Game.Click("NextOff");
		Host.Frame();
		Assert.NotNull(Game.Drawn("Murcilago"));
		Assert.NotNull(Game.Drawn("Get 800 Coins to unlock this Car"));
		Assert.NotNull(Game.Drawn("Locked"));
		Assert.Null(Game.Drawn("race"));
		Game.Click("NextOff");
		Host.Frame();
		Assert.NotNull(Game.Drawn("Get 1500 Coins to unlock this Car"));
		// Next and then Prev returns to the third car, RoadStream.
		Game.Click("NextOff");
		Game.Click("PrevOff");
		Host.Frame();
		Assert.NotNull(Game.Drawn("RoadStream"));
		Game.Click("PrevOff");
		Host.Frame();
		Assert.NotNull(Game.Drawn("Murcilago"));
	}

	/// <summary>
	/// 800 is exactly the second car's price, so it unlocks; 799 is one short and stays locked.
	/// </summary>
	[Theory]
	[InlineData(800, false)]
	[InlineData(799, true)]
	public void ACarUnlocksWhenTheCoinsReachItsPrice(int coins, bool locked)
	{
		Selection(coins);
		Assert.NotNull(Game.Drawn("" + coins));
		Game.Click("NextOff");
		Host.Frame();
		Assert.Equal(locked, Game.Drawn("Locked") != null);
		Assert.Equal(locked, Game.Drawn("race") == null);
		// Reloading the scene opens on Murcilago again, the last car shown, whether or not it was
		// unlocked.
		Host.LoadScene(2);
		Host.Frame();
		Assert.NotNull(Game.Drawn("Murcilago"));
		Assert.NotNull(Game.Drawn(locked ? "Get 800 Coins to unlock this Car" : "Top Speed 280 km/h"));
	}

	[Fact]
	public void AFirstRunSetsTheSavedCoinsTo0()
	{
		// Without FIRST_START_KEY set this counts as a first run, so the 500 coins saved here are
		// reset to 0 when the selection loads.
		Game.Start(0);
		PlayerPrefs.SetInt(GameControl.COINS_KEY, 500);
		Host.LoadScene(2);
		Host.Frame();
		Assert.NotNull(Game.Drawn("0"));
		Assert.Equal(0, PlayerPrefs.GetInt(GameControl.COINS_KEY));
	}

	[Fact]
	public void BackLoadsTheMenuAndRaceShowsLoadingWithAnAdvertAndLoadsTheRace()
	{
		Selection(0);
		Game.Click("back");
		Assert.Equal(1, Application.loadedLevel);
		// Back has loaded scene 1, so scene 2 is loaded again before race is clicked.
		Host.LoadScene(2);
		Host.Frame();
		Assert.Contains("Ads: show interstitial", Game.Printed(() => Game.Click("race")));
		Assert.NotNull(Game.Drawn("Loading..."));
		Assert.Equal(3, Application.loadedLevel);
	}
}
