// The start of the game. It does the host's part that Unity plays: registers the four scenes that the
// scripts load, builds each in code as its scene file would (with the inspector values that the
// scripts need), then runs frames from typed commands and prints the screen after each.
using System;
using System.IO;
using System.Linq;
using Leaderboard;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Stays null when LEADERBOARD_URL already exists, so a server is disposed at the end only
		// if it was started here.
		LeaderboardServer server = null;
		// Set but empty, the device plays offline.
		if (Environment.GetEnvironmentVariable("LEADERBOARD_URL") == null)
		{
			// The local server is started only when the variable is absent altogether. Its URL is
			// then written into the variable, so the rest of the program reads the same variable
			// whichever way the URL came.
			server = new LeaderboardServer();
			Environment.SetEnvironmentVariable("LEADERBOARD_URL", server.Url);
		}
		string url = Environment.GetEnvironmentVariable("LEADERBOARD_URL");
		Console.WriteLine(url == "" ? "offline: no leaderboard" : "leaderboard at " + url);
		// The PlayerPrefs file lives in the working directory. The tick count seeds the engine, so
		// separate runs differ unless Boot is called with a fixed seed.
		Boot(Path.GetFullPath("PlayerPrefs.txt"), Environment.TickCount);
		// Loads scene 0 and runs one frame, so there is a screen to print before the first command
		// is read.
		Host.LoadScene(0);
		Host.Frame();
		Show();
		string line;
		// Ends on end of input as well as when the game asks to quit.
		while (!Host.Quit && (line = Console.ReadLine()) != null)
		{
			string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0)
				continue;
			// An unknown word or a wrong number of arguments prints the usage and skips Show, so
			// no frame runs.
			if (!Command(word))
			{
				Console.WriteLine("commands: click X Y | touch X Y | release | key Escape | tilt X | hit OBJECT COLLIDER | wait SECONDS | call SCRIPT METHOD [ARG]");
				continue;
			}
			Show();
		}
		if (server != null)
			server.Dispose();
	}

	// Starts the engine afresh with the game's scenes; PlayerPrefs are kept in prefsPath.
	public static void Boot(string prefsPath, int seed)
	{
		// Reset comes first so the prefs path and the scene builders are set on the fresh engine.
		// Boot can be called again to start over.
		Host.Reset(seed);
		Host.PrefsPath = prefsPath;
		Host.AddScene("Title", BuildTitle);
		Host.AddScene("MainMenu", BuildMainMenu);
		Host.AddScene("Selection", BuildSelection);
		Host.AddScene("Game", BuildGame);
	}

	/// <summary>
	/// Dispatches on the word plus the word count, so "click 10 20" becomes "click/3". A known
	/// command with the wrong count falls to default and returns false. Arguments one and two are
	/// parsed as numbers, and 0 is used when one is missing. Every handled command except wait is
	/// followed by one Host.Frame.
	/// </summary>
	static bool Command(string[] word)
	{
		float a = word.Length > 1 ? Number(word[1]) : 0, b = word.Length > 2 ? Number(word[2]) : 0;
		switch (word[0] + "/" + word.Length)
		{
			case "click/3":
				Host.Click(a, b);
				// The engine repaints the frame that answers a click (or draws the loaded scene) before it is seen.
				Host.Frame();
				break;
			case "touch/3":
				Host.Touch(a, b);
				break;
			case "release/1":
				Host.Release();
				break;
			case "key/2":
				// The name must match a KeyCode member exactly, as in "key Escape". Any other name
				// makes Enum.Parse throw.
				Host.Key((KeyCode) Enum.Parse(typeof(KeyCode), word[1]));
				break;
			case "tilt/2":
				Host.Tilt(a);
				break;
			case "hit/3":
				// A miss still counts as a handled command, so a frame runs and the screen is
				// printed.
				if (!Host.Hit(word[1], word[2]))
					Console.WriteLine("no active " + word[1] + " or no collider " + word[2]);
				break;
			case "wait/2":
				// Returns before the trailing Host.Frame because Host.Run advances the given time
				// itself.
				Host.Run(a);
				return true;
			case "call/3":
			case "call/4":
				// The type is looked up by full name in this assembly, and only the first object
				// found is used. An unknown name falls back to Program, which is no MonoBehaviour.
				// That leaves null, so the command is reported as unknown. A fourth word is passed
				// to the coroutine as a string.
				MonoBehaviour script = UnityEngine.Object.FindObjectsOfType(typeof(Program).Assembly.GetType(word[1]) ?? typeof(Program)).FirstOrDefault() as MonoBehaviour;
				if (script == null)
					return false;
				if (word.Length == 4)
					script.StartCoroutine(word[2], word[3]);
				else
					script.StartCoroutine(word[2]);
				break;
			default:
				return false;
		}
		Host.Frame();
		return true;
	}

	static float Number(string text)
	{
		float value;
		// Invariant culture makes "0.5" parse the same on every locale. Unparsable text gives 0,
		// so "wait x" waits no time.
		return float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	// The last frame's draws, then what the camera sees of the menu car or the race.
	static void Show()
	{
		foreach (DrawCall draw in Host.Drawn)
			Console.WriteLine("  " + draw);
		// "(frozen)" marks a time scale of 0.
		Console.WriteLine("scene " + Application.loadedLevel + ", time " + Time.time.ToString("0.00") + (Time.timeScale == 0 ? " (frozen)" : ""));
		// Scene 1 is searched for MenuCar. Every other scene is searched for the object named by
		// GameControl.PlayerCar.
		GameObject car = GameObject.Find(Application.loadedLevel == 1 ? "MenuCar" : GameControl.PlayerCar);
		// Scenes 0 and 2 print nothing beyond the draws and the time.
		if (car == null || Application.loadedLevel % 2 == 0)
			return;
		Console.WriteLine("  " + car.name + " at " + car.transform.position + ", speed " + (int) car.rigidbody.velocity.magnitude);
		Console.WriteLine("  camera at " + GameObject.Find(Application.loadedLevel == 1 ? "Main Camera" : "Camera").transform.position);
		// The menu scene stops after the car and the camera. The race goes on to the pickups,
		// effects and traffic.
		if (Application.loadedLevel == 1)
			return;
		Console.WriteLine("  coins at " + GameObject.Find("Pyramid").transform.position + ", nitro at " + GameObject.Find("Nitro").transform.position);
		// Smoke can be missing because its SM_destroyThisTimed removes it. NosBoost is looked up
		// as a child of the car, where PlayerCar puts it.
		GameObject smoke = GameObject.Find("Smoke"), nitro = GameObject.Find("Nitro"), flame = car.transform.Find("NosBoost").gameObject;
		// Stays null until SM_animRandomizer has picked a clip, and the nitro part of the line is
		// then left out.
		AnimationClip move = nitro.GetComponent<SM_animRandomizer>().actualAnim;
		Console.WriteLine("  effects: smoke " + (smoke == null ? "gone" : "scrolled " + smoke.GetComponent<Renderer>().material.GetTextureOffset("_MainTex"))
			+ ", nitro rim power " + nitro.GetComponent<Renderer>().material.GetFloat("_AllPower").ToString("0.##")
			+ (move == null ? "" : ", nitro plays " + move.name + " at " + nitro.GetComponent<Animation>()[move.name].speed.ToString("0.##"))
			+ ", flame " + (flame.activeSelf ? "on, scrolled " + flame.GetComponent<Renderer>().material.GetTextureOffset("_MainTex") : "off"));
		// Car2AIScript and TruckAIScript derive from Car1AIScript, so this search covers all three
		// kinds. Only vehicles with a greater z than the car are kept, nearest first, at most
		// three.
		foreach (Car1AIScript vehicle in UnityEngine.Object.FindObjectsOfType(typeof(Car1AIScript)).Cast<Car1AIScript>()
			.Where(v => v.transform.position.z > car.transform.position.z).OrderBy(v => v.transform.position.z).Take(3))
			Console.WriteLine("  ahead: " + vehicle.name + " at " + vehicle.transform.position);
	}

	static GameObject Child(GameObject parent, string name, Vector3 at)
	{
		GameObject child = new GameObject(name);
		// Parenting comes before localPosition so the offset is taken relative to the parent.
		child.transform.parent = parent.transform;
		child.transform.localPosition = at;
		return child;
	}

	static WheelCollider Wheel(GameObject car, string name, float x)
	{
		// Each wheel sits 1.4 ahead of the car's origin. Its radius divides the motor torque in
		// the physics step.
		WheelCollider wheel = Child(car, name, new Vector3(x, 0, 1.4f)).AddComponent<WheelCollider>();
		wheel.radius = 0.4f;
		return wheel;
	}

	static void Looks(GameObject o, string material)
	{
		// Renderer.material reads materials[0], so this single material is what callers set and
		// read.
		o.AddComponent<Renderer>().materials = new[] { new Material { name = material } };
	}

	static AnimationClip[] Animated(GameObject o, params string[] names)
	{
		Animation animation = o.AddComponent<Animation>();
		AnimationClip[] clips = names.Select(n => new AnimationClip { name = n }).ToArray();
		foreach (AnimationClip clip in clips)
			animation.AddClip(clip, clip.name);
		// The first name becomes the default clip, so the nitro starts with Float.
		animation.clip = clips[0];
		return clips;
	}

	static void BuildTitle()
	{
		ButtonController play = new GameObject("PlayButton").AddComponent<ButtonController>();
		// The button loads MainMenu when pressed.
		play.guiTexture.texture = Resources.Load("play") as Texture;
		play.action = ButtonController.ButtonActions.LoadScene;
		play.SceneNameOrURL = "MainMenu";
		play.scale = new Rect(380, 270, 200, 100);
	}

	static void BuildMainMenu()
	{
		new GameObject("MainMenu").AddComponent<MainMenuScript>();
		GameObject car = new GameObject("MenuCar");
		// In the engine the car settles on the ground under gravity, so it is already moving.
		car.AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 0.1f);
		CarMainMenu driver = car.AddComponent<CarMainMenu>();
		driver.FrontRightWheel = Wheel(car, "FrontRightWheel", 0.8f);
		driver.FrontLeftWheel = Wheel(car, "FrontLeftWheel", -0.8f);
		// These sit 40 behind and 40 ahead of the menu car's start.
		new GameObject("StartCollider").AddComponent<Collider>().transform.position = new Vector3(0, 0, -40);
		new GameObject("EndCollider").AddComponent<Collider>().transform.position = new Vector3(0, 0, 40);
		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 4, -12);
		camera.AddComponent<CameraRotation>().target = car.transform;
	}

	static void BuildSelection()
	{
		SelectionMenuScript menu = new GameObject("SelectionMenu").AddComponent<SelectionMenuScript>();
		// These objects are named as the race builds its cars, and Ferrarienzo is
		// GameControl.PlayerCar's default.
		menu.FerrariEnzo = new GameObject("Ferrarienzo");
		menu.Murcilago = new GameObject("Murcilago");
		menu.RoadStream = new GameObject("RoadStream");
		new GameObject("Main Camera").transform.position = new Vector3(0, 3, -8);
	}

	static void BuildGame()
	{
		// Traffic casts each driver to Car1AIScript, which works because Car2AIScript and
		// TruckAIScript derive from it.
		GameObject car1 = Traffic("Car1", typeof(Car1AIScript), 60);
		GameObject car2 = Traffic("Car2", typeof(Car2AIScript), 70);
		GameObject truck = Traffic("Truck", typeof(TruckAIScript), 45);
		GameGUI gui = new GameObject("GameGUI").AddComponent<GameGUI>();
		// All three cars are built at the same spot. GameGUI is given each one.
		gui.ferrari = PlayerCar("Ferrarienzo", car1, car2, truck);
		gui.murcilago = PlayerCar("Murcilago", car1, car2, truck);
		gui.roadStream = PlayerCar("RoadStream", car1, car2, truck);
		GameObject camera = new GameObject("Camera");
		// The car starts at (-57.46, 0, 0). Adding CameraSmoothFollow's default offset (0, 12,
		// -20) gives exactly this point, so the camera starts where it wants to be.
		camera.transform.position = new Vector3(-57.46f, 12, -20);
		camera.AddComponent<CameraSmoothFollow>();
		// Pieces 1278 long: the one behind leapfrogs two pieces ahead.
		new GameObject("TrackSnow").transform.position = new Vector3(0, 0, -1278);
		new GameObject("TrackGrass1").transform.position = new Vector3(0, 0, 0);
		new GameObject("TrackDesert1").transform.position = new Vector3(0, 0, 1278);
		// This piece sits two pieces behind the start at -2 × 1278.
		new GameObject("TrackDesert").transform.position = new Vector3(0, 0, -2556);
		new GameObject("CoinPyramid").transform.position = new Vector3(-57.46f, 0.27f, 300);
		GameObject pyramid = new GameObject("Pyramid");
		// Shares CoinPyramid's position. The coins hang under Pyramid, which Show reports.
		pyramid.transform.position = new Vector3(-57.46f, 0.27f, 300);
		// Six coins form rows of three, two and one at z 0, 10 and 20 in front of the pyramid.
		// Each is collected within 5 on x and z of the car.
		Vector3[] places = { new Vector3(-3, 0, 0), new Vector3(0, 0, 0), new Vector3(3, 0, 0), new Vector3(-1.5f, 0, 10), new Vector3(1.5f, 0, 10), new Vector3(0, 0, 20) };
		foreach (Vector3 place in places)
		{
			GameObject coin = Child(pyramid, "Coin", place);
			coin.AddComponent<CoinCollisionDetection>();
			Animated(coin, "Spin");
			coin.AddComponent<SM_animSpeedRandomizer>();
		}
		GameObject nitro = new GameObject("Nitro");
		// Placed in the car's lane 450 ahead.
		nitro.transform.position = new Vector3(-57.46f, 0.27f, 450);
		nitro.AddComponent<NitroBoost>();
		Looks(nitro, "NitroRim");
		nitro.AddComponent<SM_TransRimShaderFader>();
		AnimationClip[] moves = Animated(nitro, "Float", "Spin");
		nitro.AddComponent<SM_animRandomizer>().animList = moves;
		GameObject smoke = new GameObject("Smoke");
		Looks(smoke, "Smoke");
		smoke.AddComponent<SM_UVScroller>();
		// Once SM_destroyThisTimed removes it, Show prints the smoke as gone.
		smoke.AddComponent<SM_destroyThisTimed>().destroyTime = 3;
	}

	// A traffic model, kept inactive as a prefab: PlayerCar_Script clones it into its pools.
	static GameObject Traffic(string name, Type driver, float speed)
	{
		GameObject model = new GameObject(name);
		// The model is inactive and only serves as a pattern. Car1AIScript.setPosition activates a
		// placed clone.
		model.SetActive(false);
		((Car1AIScript) model.AddComponent(driver)).speed = speed;
		// Four child colliders, all at the model's origin.
		foreach (string part in new[] { "Collider1", "Collider2", "SideCollider1", "SideCollider2" })
			Child(model, part, Vector3.zero).AddComponent<Collider>();
		return model;
	}

	static GameObject PlayerCar(string name, GameObject car1, GameObject car2, GameObject truck)
	{
		GameObject car = new GameObject(name);
		car.transform.position = new Vector3(-57.46f, 0, 0);
		// In the physics step the speed gain is torque over radius over mass. Two wheels at 100
		// torque give 2 × 100 / 0.4 / 20 = 25 per second.
		car.AddComponent<Rigidbody>().mass = 20;
		AudioSource sound = car.AddComponent<AudioSource>();
		sound.clip = new AudioClip { name = "engine" };
		PlayerCar_Script script = car.AddComponent<PlayerCar_Script>();
		script.FrontRightWheel = Wheel(car, "FrontRightWheel", 0.8f);
		script.FrontLeftWheel = Wheel(car, "FrontLeftWheel", -0.8f);
		script.GearRatio = new[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f };
		// The same clip object plays on the AudioSource.
		script.au_bikeSound = sound.clip;
		script.au_crashSound = new AudioClip { name = "crash" };
		script.Car1Model = car1.transform;
		script.Car2Model = car2.transform;
		script.TruckModel = truck.transform;
		// Both spotlights sit 2 behind the car, 0.6 to either side.
		script.spotLight1 = Child(car, "SpotLight1", new Vector3(0.6f, 0.5f, -2));
		script.spotLight2 = Child(car, "SpotLight2", new Vector3(-0.6f, 0.5f, -2));
		// Show finds the flame by the name NosBoost under the car.
		GameObject flame = Child(car, "NosBoost", new Vector3(0, 0.3f, -2.2f));
		Looks(flame, "NitroFlame");
		flame.AddComponent<SM_UVScroller>();
		return car;
	}
}
