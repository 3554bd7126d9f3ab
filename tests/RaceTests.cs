/*
 * Plays the race scene after a fresh Game.Start, advancing time with Host.Run or Host.Frame and
 * driving with tilt, the horizontal axis, touches and simulated hits. Results are read from static
 * state on GameControl and PlayerCar_Script, from scene objects found by name, and from the last
 * frame's draws, where HUD labels are picked by their order. Some tests change GameControl's speed
 * limits or saved values mid-race to reach a case, such as traffic placement at set speeds or a
 * best score already above the run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The race (scene 3): driving, traffic, coins, nitro, damage, HUD, pause, game over and effects.
public class RaceTests
{
	/// <summary>
	/// Finds the car by GameControl.PlayerCar, so it is null when the chosen car is not in the
	/// scene.
	/// </summary>
	static GameObject Car { get { return GameObject.Find(GameControl.PlayerCar); } }

	static Car1AIScript[] Traffic()
	{
		return Object.FindObjectsOfType(typeof(Car1AIScript)).Cast<Car1AIScript>().ToArray();
	}

	[Fact]
	public void OnlyTheChosenCarDrivesUpToItsSpeedShiftingGearsAndScoringEachFrame()
	{
		Game.Start(3);
		Assert.Null(GameObject.Find("Murcilago"));
		Assert.Equal(new[] { 120, 260 }, new[] { GameControl.GetInstance().NormalSpeed, GameControl.GetInstance().TopSpeed });
		Host.Run(6.5f);
		// After 6.5 seconds the car holds within 110 to 120, at the normal speed cap rather than
		// the top one.
		Assert.InRange(PlayerCar_Script.CurrentSpeed, 110, 120);
		Assert.True(Car.GetComponent<PlayerCar_Script>().CurrentGear > 0);
		Assert.InRange(Car.GetComponent<AudioSource>().pitch, 1.01f, 2);
		Assert.Equal(2556, GameObject.Find("TrackSnow").transform.position.z);
		int score = GameControl.score;
		Host.Frame();
		Assert.Equal(score + 1, GameControl.score);
	}

	[Theory]
	[InlineData("Murcilago", 120, 260)]
	[InlineData("RoadStream", 150, 300)]
	public void EachCarHasItsSpeedLimits(string car, int normal, int top)
	{
		Game.Start(3, car);
		Assert.NotNull(Car);
		Assert.Equal(new[] { normal, top }, new[] { GameControl.GetInstance().NormalSpeed, GameControl.GetInstance().TopSpeed });
	}

	[Fact]
	public void TiltOrTheAxisSteersAndATouchInTheBrakeAreaBrakesWithTheLightsOn()
	{
		Game.Start(3);
		Host.Run(6);
		float x = Car.transform.position.x;
		Host.Tilt(0.5f);
		Host.Run(1);
		Assert.True(Mathf.Abs(Car.transform.position.x - x) > 1);
		Host.Tilt(0);
		Host.Horizontal = 1;
		Host.Frame();
		// Full axis sets the steer angle to 1000 divided by the speed, so steering softens as
		// speed rises: at 120 it is 8.33.
		Assert.Equal(1000f / PlayerCar_Script.CurrentSpeed, Car.GetComponent<PlayerCar_Script>().FrontLeftWheel.steerAngle, 2);
		Host.Horizontal = 0;
		int speed = PlayerCar_Script.CurrentSpeed;
		// 640,400 lies in the brake area; holding it for two seconds turns on SpotLight1 and drops
		// the velocity more than 5 below the speed read before.
		Host.Touch(640, 400);
		Host.Run(2);
		Assert.True(Car.transform.Find("SpotLight1").gameObject.activeSelf);
		Assert.True(Car.rigidbody.velocity.magnitude < speed - 5);
	}

	[Fact]
	public void TrafficIsPlacedAheadAndDrivesOn()
	{
		Game.Start(3);
		Host.Run(12);
		Car1AIScript vehicle = Traffic().OrderBy(v => v.transform.position.z).Last();
		Assert.True(vehicle.transform.position.z > Car.transform.position.z + 300);
		float z = vehicle.transform.position.z;
		Host.Run(1);
		// A vehicle moves its own speed per second on z, checked to one decimal.
		Assert.Equal(z + vehicle.speed, vehicle.transform.position.z, 1);
	}

	[Fact]
	public void TrafficIsPlacedOnlyFromSpeed100AtAGapThatGrowsWithSpeed()
	{
		Game.Start(3);
		GameControl.GetInstance().SetSpeedLimits(90, 260);
		// With the normal speed capped at 90, which is below 100, five seconds place no traffic.
		Host.Run(5);
		Assert.Empty(Traffic());
		GameControl.GetInstance().SetSpeedLimits(130, 260);
		while (Traffic().Length == 0)
			Host.Frame();
		// The gap is 800 plus 200 for each 60 of speed over 100, truncated to int: at 130 it is
		// 800 + 30 * 200 / 60 = 900.
		int gap = (int) (800 + (PlayerCar_Script.CurrentSpeed - 100) * 200 / 60f);
		Assert.Equal((long) Car.transform.position.z + gap, Traffic()[0].transform.position.z);
		GameControl.GetInstance().SetSpeedLimits(200, 260);
		Host.Run(8);
		// At 200 the gap is 800 + 100 * 200 / 60, about 1133, so every vehicle stays within 1300
		// of the car.
		Assert.All(Traffic(), v => Assert.True(v.transform.position.z < Car.transform.position.z + 1300));
	}

	[Fact]
	public void TrafficChangesToTheNeighbouringLaneOnTheSideItIsTold()
	{
		Game.Start(3);
		PlayerCar_Script driver = Car.GetComponent<PlayerCar_Script>();
		// Each case starts a model in one lane and gives it a direction: Normal keeps the lane,
		// Right and Left move one lane over, and trucks use their own lane x values.
		var cases = new[]
		{
			new { model = driver.Car1Model, direction = CarDirection.Normal, from = CarPosition.Left, x = GameControl.CarPosLeft, to = GameControl.CarPosLeft },
			new { model = driver.Car1Model, direction = CarDirection.Right, from = CarPosition.Center, x = GameControl.CarPosCenter, to = GameControl.CarPosRight },
			new { model = driver.Car2Model, direction = CarDirection.Left, from = CarPosition.Center, x = GameControl.CarPosCenter, to = GameControl.CarPosLeft },
			new { model = driver.Car1Model, direction = CarDirection.Right, from = CarPosition.Left, x = GameControl.CarPosLeft, to = GameControl.CarPosCenter },
			new { model = driver.TruckModel, direction = CarDirection.Left, from = CarPosition.Right, x = GameControl.TruckPosRight, to = GameControl.TruckPosCenter },
			new { model = driver.TruckModel, direction = CarDirection.Right, from = CarPosition.Center, x = GameControl.TruckPosCenter, to = GameControl.TruckPosRight },
		};
		Car1AIScript[] vehicles = cases.Select(c => ((Transform) Object.Instantiate(c.model, new Vector3(c.x, 0, 0), Quaternion.identity)).GetComponent<Car1AIScript>()).ToArray();
		for (int i = 0; i < cases.Length; i++)
			vehicles[i].setPosition(cases[i].direction, cases[i].from);
		Host.Run(5);
		for (int i = 0; i < cases.Length; i++)
			Assert.Equal(cases[i].to, vehicles[i].transform.position.x, 2);
	}

	[Fact]
	public void DrivingThroughTheCoinsAddsThemToTheRunAndTheHud()
	{
		Game.Start(3);
		Host.Run(6.5f);
		Assert.Equal(6, GameControl.coins);
		Assert.Equal("6", Host.Drawn.Where(d => d.kind == "Label").ElementAt(1).text);
	}

	[Fact]
	public void ACoinCountsOnceUntilReset()
	{
		Game.Start(3);
		Transform pyramid = GameObject.Find("Pyramid").transform;
		// Placing the pyramid on the car collects its 3 coins. A second placement adds none until
		// CoinCollisionDetection.Reset lets the same coins count again.
		pyramid.position = Car.transform.position;
		Host.Run(0.1f);
		Assert.Equal(3, GameControl.coins);
		pyramid.position = Car.transform.position;
		Host.Run(0.1f);
		Assert.Equal(3, GameControl.coins);
		CoinCollisionDetection.Reset();
		Host.Frame();
		Assert.Equal(6, GameControl.coins);
	}

	[Fact]
	public void TheNitroBoostsForTwoSecondsWith21PointsAFrame()
	{
		Game.Start(3);
		string printed = Game.Printed(() =>
		{
			while (!GameControl.isBoosted)
				Host.Frame();
		});
		Assert.Contains("Boost", printed);
		Host.Run(1);
		Assert.True(PlayerCar_Script.CurrentSpeed > 120);
		Assert.True(Car.transform.Find("NosBoost").gameObject.activeSelf);
		int score = GameControl.score;
		Host.Frame();
		// During nitro a frame adds 21 points instead of the 1 of normal driving.
		Assert.Equal(score + 21, GameControl.score);
		Host.Run(1.1f);
		// By about 2.1 seconds after the boost begins, both flags are clear, and a further 0.1
		// second brings the speed back to 100 to 120.
		Assert.False(GameControl.isBoosted || GameControl.NosCollected);
		Host.Run(0.1f);
		Assert.InRange(PlayerCar_Script.CurrentSpeed, 100, 120);
	}

	[Fact]
	public void HitsAddDamageAndAtTheMaximumTheCarCrashesWithItsSound()
	{
		Game.Start(3);
		float width = Game.Drawn("health_color").rect.width;
		Host.Hit("Ferrarienzo", "SideCollider2");
		Host.Frame();
		Assert.Equal(1, PlayerCar_Script.total_collision);
		Assert.True(Game.Drawn("health_color").rect.width < width);
		// From 98, one Collider2 hit does not crash the car yet; the Collider1 hit that follows
		// does, and it plays only the crash clip.
		PlayerCar_Script.total_collision = 98;
		Host.Hit("Ferrarienzo", "Collider2");
		Assert.False(GameControl.GetInstance().isCrashed);
		Host.Hit("Ferrarienzo", "Collider1");
		Assert.True(GameControl.GetInstance().isCrashed);
		Assert.Equal("crash", Car.GetComponent<AudioSource>().played.Single().name);
		Host.Run(1.5f);
		Assert.NotNull(Game.Drawn("GameOverBg"));
	}

	[Fact]
	public void HealthDrainsEvery0_4SecondsAndTurnsLowPast70()
	{
		Game.Start(3);
		Host.Run(2);
		int damage = PlayerCar_Script.total_collision;
		Host.Run(0.4f);
		// Health drains one point of damage every 0.4 seconds, even without any hit.
		Assert.Equal(damage + 1, PlayerCar_Script.total_collision);
		// Past 70 damage, the bar is drawn with health_low in place of health_color.
		PlayerCar_Script.total_collision = 71;
		Host.Frame();
		Assert.Null(Game.Drawn("health_color"));
		Assert.NotNull(Game.Drawn("health_low"));
	}

	[Fact]
	public void TheHudShowsScoreAndSpeedBoostsWhileHeldAndSwitchesTheCamera()
	{
		Game.Start(3);
		Host.Run(6);
		Assert.Equal("" + GameControl.score, Host.Drawn.First(d => d.kind == "Label").text);
		// The needle angle is speed * 0.78 - 140, checked to whole degrees: at 120 it is -46.4.
		Assert.Equal(PlayerCar_Script.CurrentSpeed * 0.78f - 140, Game.Drawn("Needle").rotation, 0);
		Transform camera = GameObject.Find("Camera").transform;
		Assert.True(camera.position.z < Car.transform.position.z && camera.position.y > 10);
		// 1100,550 is the boost area: holding it boosts at the TopSpeed of 260, and releasing it
		// ends the boost.
		Host.Touch(1100, 550);
		Host.Run(0.5f);
		Assert.True(GameControl.isBoosted);
		Assert.Equal(260, GameControl.GetInstance().Speed);
		Assert.NotNull(Game.Drawn("BoostSelected"));
		Host.Release();
		Host.Frame();
		Assert.False(GameControl.isBoosted);
		CameraSmoothFollow follow = camera.GetComponent<CameraSmoothFollow>();
		// Each click of Camera swaps the height and distance, first to 50 and 15, then to 12 and
		// 20.
		Game.Click("Camera");
		Assert.Equal(new[] { 50f, 15f }, new[] { follow.height, follow.distance });
		Game.Click("Camera");
		Assert.Equal(new[] { 12f, 20f }, new[] { follow.height, follow.distance });
	}

	[Fact]
	public void PauseSlidesTheDialogInAndFreezesAndResumeGoesOn()
	{
		Game.Start(3);
		Host.Run(1);
		string printed = Game.Printed(() => Game.Click("Pause"));
		// The first pause shows adverts; the second one below prints none.
		Assert.Contains("Ads: show Unity and Heyzap adverts", printed);
		Assert.True(AudioListener.pause);
		// Time is checked as frozen after the 0.6 seconds the dialog takes to slide in.
		Host.Run(0.6f);
		Assert.Equal(0, Time.timeScale);
		Assert.NotNull(Game.Drawn("PauseBg"));
		Game.Click("ResumeOff");
		Assert.Equal(1, Time.timeScale);
		Host.Run(0.6f);
		Assert.NotNull(Game.Drawn("Pause"));
		Assert.DoesNotContain("Ads:", Game.Printed(() => Game.Click("Pause")));
	}

	[Fact]
	public void PauseRestartReloadsTheRaceAndMenuGoesToTheTitle()
	{
		Game.Start(3);
		Host.Run(1);
		Game.Click("Pause");
		Host.Run(0.6f);
		Game.Click("RestartOff");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(0, GameControl.score);
		Host.Run(1);
		Game.Click("Pause");
		Host.Run(0.6f);
		Game.Click("MenuOff");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void GameOverShowsTheRunAndRestartSavesItsCoinsOnce()
	{
		Game.Start(3);
		Host.Run(6);
		string printed = Game.Printed(Game.Crash);
		// The number of pieces minus one counts the advert lines: exactly one.
		Assert.Equal(1, printed.Split("Ads: show Heyzap advert").Length - 1);
		Assert.Equal(0, Time.timeScale);
		string score = "" + GameControl.score;
		// The game-over labels are the coins, then the run score and the best score, which are
		// equal here since nothing better was saved.
		Assert.Equal(new[] { "6", score, score }, Host.Drawn.Where(d => d.kind == "Label").Select(d => d.text));
		Assert.Equal(GameControl.score, PlayerPrefs.GetInt(GameControl.BEST_SCORE_KEY));
		Game.Click("GORestartOff");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(6, PlayerPrefs.GetInt(GameControl.COINS_KEY));
		Host.Run(1);
		Game.Crash();
		Game.Click("GOMenuOff");
		Assert.Equal(0, Application.loadedLevel);
		// The second run ends at the menu with the saved coins still at 6, so the first run's
		// coins are not added again.
		Assert.Equal(6, PlayerPrefs.GetInt(GameControl.COINS_KEY));
	}

	[Fact]
	public void ALowerScoreKeepsTheBestScore()
	{
		Game.Start(3);
		PlayerPrefs.SetInt(GameControl.BEST_SCORE_KEY, 99999);
		Host.Run(1);
		Game.Crash();
		Assert.Equal("99999", Host.Drawn.Last(d => d.kind == "Label").text);
		Assert.Equal(99999, PlayerPrefs.GetInt(GameControl.BEST_SCORE_KEY));
	}

	[Fact]
	public void TheEffectsScrollFadeAnimateAndGo()
	{
		Game.Start(3);
		Host.Run(1);
		Assert.Equal(0.5f, GameObject.Find("Smoke").GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y, 1);
		GameObject nitro = GameObject.Find("Nitro");
		// _AllPower falls with time as 2 - 6 * Time.time, so after the 1-second run it is near -4.
		Assert.Equal(2 - 6 * Time.time, nitro.GetComponent<Renderer>().material.GetFloat("_AllPower"), 1);
		string move = nitro.GetComponent<SM_animRandomizer>().actualAnim.name;
		Assert.True(nitro.GetComponent<Animation>().IsPlaying(move));
		Assert.InRange(nitro.GetComponent<Animation>()[move].speed, 0.7f, 1.5f);
		Assert.InRange(GameObject.Find("Coin").GetComponent<Animation>()["Spin"].speed, 0.7f, 1.5f);
		Host.Run(2.1f);
		Assert.Null(GameObject.Find("Smoke"));
	}
}
