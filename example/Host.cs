// The console host: the engine's part, which Unity and the scene files do in the real game. It builds each scene's
// objects with the fields that the scripts use, runs the engine stand-in's frames, and feeds the typed joystick and
// button presses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds every scene in code and plays the engine's part for typed commands. Start gives
/// EngineHost one builder per scene name, and Run turns each command into a scene load, a
/// reflective button call, axis values or frames. The screen and fishes lists, and the bar and help
/// fields, keep references into the latest build so that Show can report on it.
/// </summary>
public static class Host
{
	/// <summary>
	/// The number of levels built in level mode, and the length of LevelArr, PlayerPositionAtStart,
	/// HelpTextArr and LockedArr.
	/// </summary>
	public const int Levels = 12;
	/// <summary>
	/// The length of every frame that a command runs; wait turns its seconds into a count of these
	/// frames.
	/// </summary>
	const float FrameTime = 0.02f;
	static readonly List<GameObject> screen = new List<GameObject>(), fishes = new List<GameObject>();
	static Image bar;
	static Text help;

	public static void Main()
	{
		Start();
		// Reads lines until input ends, and an error in one line does not end the loop. The inner
		// exception is printed first because reflective calls wrap the script's own exception.
		for (string line; (line = Console.ReadLine()) != null; ) {
			try {
				Console.Write(Run(line));
			} catch (Exception e) {
				Console.WriteLine((e.InnerException ?? e).Message);
			}
		}
	}

	/// <summary>Registers the scenes and opens the main menu.</summary>
	public static void Start()
	{
		EngineHost.Scenes["MainMenu"] = () => new GameObject("MainMenu").AddComponent<MainMenuHandler>();
		EngineHost.Scenes["LevelSelectionScene"] = LevelSelection;
		EngineHost.Scenes["Gameplay_FlyingDolphin"] = () => Gameplay(true);
		EngineHost.Scenes["FreeGameplay_FlyingDolphin"] = () => Gameplay(false);
		// Loading only records the scene name, so the menu is built at the end of the frame that
		// Run runs.
		Run("scene MainMenu");
	}

	/// <summary>Carries out one typed command and returns what it prints.</summary>
	public static string Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// An empty line has no words and so falls to the default case, which prints the usage.
		switch (words.Length > 0 ? words[0] : "") {
		case "scene":
			SceneManager.LoadScene(words[1]);
			break;
		case "click":
			// A click such as "click UIHandler.ResumeButtonPressed" looks the type up by name in
			// the game's assembly and calls the public method on the first active instance. A
			// third word is parsed as the method's int argument.
			string[] call = words[1].Split('.');
			Type type = typeof(FishSimulator).Assembly.GetType(call[0]);
			Object script = type == null ? null : Object.FindObjectOfType(type);
			MethodInfo method = script ? type.GetMethod(call[1]) : null;
			// A missing type, active instance or method returns this message without running a
			// frame.
			if (method == null) return "no active " + words[1] + "\n";
			method.Invoke(script, words.Length > 2 ? new object[] { int.Parse(words[2]) } : null);
			break;
		case "stick":
			// stick runs no frame, so the new axis values are first read by the frames of the next
			// command.
			EngineHost.SetAxis("Horizontal", Number(words[1]));
			EngineHost.SetAxis("Vertical", Number(words[2]));
			return "";
		case "wait":
			// The loop runs one frame fewer than round(seconds / 0.02), and the shared frame after
			// the switch adds the last one. For example, wait 2.1 gives 104 frames here plus 1,
			// and wait 0 still runs one frame.
			for (int i = (int)Math.Round(Number(words[1]) / FrameTime); i > 1; i--) EngineHost.Frame(FrameTime);
			break;
		case "show":
			return Show();
		default:
			return "commands: scene NAME, click TYPE.METHOD [N], stick X Y, wait SECONDS, show\n";
		}
		// The single frame that scene, click and wait all end with; it also completes a scene
		// load.
		EngineHost.Frame(FrameTime);
		return "";
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	static string Show()
	{
		// Objects from earlier scenes are destroyed by the load, test false and are dropped here.
		screen.RemoveAll(g => !g);
		fishes.RemoveAll(g => !g);
		string text = "scene " + EngineHost.Scene + ", time scale " + Time.timeScale + "\nshowing:";
		foreach (GameObject g in screen) if (g.activeSelf) text += " " + g.name;
		// The player lines appear only while an active Player-tagged object exists, which is only
		// in the gameplay scenes. bar and help then belong to that latest build.
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player) {
			text += "\nhealth bar " + bar.fillAmount.ToString("F3") + (help.gameObject.activeSelf ? ", help: " + help.text : "");
			text += "\nplayer at " + player.transform.position + ", moving " + player.GetComponent<Rigidbody>().velocity
				+ ", speed " + player.GetComponent<Animator>().GetFloat("Speed").ToString("F1") + "\nfish at";
			foreach (GameObject g in fishes) text += " " + g.transform.position;
		}
		return text + "\n";
	}

	static GameObject Screen(string name)
	{
		GameObject g = new GameObject(name);
		screen.Add(g);
		return g;
	}

	/// <summary>
	/// The position is set after parenting, so x, y and z are relative to the parent.
	/// </summary>
	static GameObject Child(string name, GameObject parent, float x, float y, float z)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>A trigger box across the whole sea, of the given height, centred at the given height.</summary>
	static void Water(string tag, float y, float height)
	{
		// WaterTop at y 0 with height 1 spans -0.5 to 0.5, and WaterUp at 5.5 with height 10 spans
		// 0.5 to 10.5, just above it.
		BoxCollider water = new GameObject(tag) { tag = tag }.AddComponent<BoxCollider>();
		water.transform.position = new Vector3(0, y, 0);
		water.size = new Vector3(100000, height, 100000);
		water.isTrigger = true;
	}

	static void LevelSelection()
	{
		SelectionUI selection = new GameObject("LevelSelection").AddComponent<SelectionUI>();
		selection.LockedArr = new GameObject[Levels];
		for (int i = 0; i < Levels; i++) selection.LockedArr[i] = Screen("Lock" + i);
		selection.LockedText = Screen("LockedText");
		selection.PlayButton = Screen("PlayButton");
	}

	/// <summary>The player, the in-game UI, the water and the fish; with levels, one set of fish a level.</summary>
	static void Gameplay(bool levels)
	{
		// The Rigidbody and BoxCollider are what let the water trigger boxes report the shark,
		// because a pair fires only with a trigger and a rigidbody.
		GameObject player = new GameObject("Shark") { tag = "Player" };
		player.AddComponent<Rigidbody>().drag = 1f;
		player.AddComponent<Buoyancy>();
		player.AddComponent<Animator>();
		player.AddComponent<BoxCollider>();
		FishSimulator shark = player.AddComponent<FishSimulator>();
		shark.MouthJoint = Child("MouthJoint", player, 1, 0, 0);
		Child("UpperJaw", shark.MouthJoint, 0, 0, 0);
		Child("LowerJaw", shark.MouthJoint, 0, 0, 0);
		AttackingAnimalsScript mouth = shark.MouthJoint.AddComponent<AttackingAnimalsScript>();
		shark.ManualAttackButton = Screen("AttackButton");
		GameObject healthBar = Screen("HealthBar");
		bar = healthBar.AddComponent<Image>();
		shark.Bar = healthBar.AddComponent<SharkHealthBar>();
		UIHandler ui = new GameObject("UI").AddComponent<UIHandler>();
		ui.HelpDialogue = Screen("HelpDialogue");
		ui.PauseScreenDialogue = Screen("PauseDialogue");
		ui.GameCompleteDialogue = Screen("CompleteDialogue");
		ui.GameFailDialogue = Screen("FailDialogue");
		// One UIHandler is shared by the health bar and the mouth script.
		shark.Bar.UIHandlerScript = mouth.UiHandlerScript = ui;
		help = ui.HelpDialogue.AddComponent<Text>();
		Water("WaterTop", 0f, 1f);
		Water("WaterUp", 5.5f, 10f);

		// Inactive, as assets are outside the scene: what the scene copies.
		GameObject assets = new GameObject("Assets");
		assets.SetActive(false);
		shark.BloodDefault = Child("BloodEffect", assets, 0, 0, 0);
		shark.BloodDefault.tag = "Blood";
		GameObject attacking = Child("Shark_Attacking", assets, 0, 0, 0);
		attacking.AddComponent<FishAttackAI>().Name = FishName.AttackedFish;
		attacking.AddComponent<SmoothFollowCSharp>();
		attacking.AddComponent<Animator>();

		// game stays null in free mode; every later use of it is guarded by levels.
		GamePlayController game = null;
		if (levels) {
			game = new GameObject("GamePlay").AddComponent<GamePlayController>();
			game.HelpDialogue = ui.HelpDialogue;
			game.HelpingText = help;
			game.Player = player;
			game.LevelArr = new GameObject[Levels];
			game.PlayerPositionAtStart = new GameObject[Levels];
			game.HelpTextArr = new string[Levels];
		} else {
			new GameObject("FreeMode").AddComponent<FreeGamePlayEvent>();
		}
		for (int i = 0; i < (levels ? Levels : 1); i++) {
			GameObject level = new GameObject("Level" + i);
			// Levels are 100 apart on x, so level 3 starts at x 300.
			level.transform.position = new Vector3(100 * i, 0, 0);
			GameObject path = Child("Path", level, 40, -1, 0);
			path.AddComponent<SWS.splineMove>().speed = 1f;
			GameObject enemy = Object.Instantiate(attacking);
			// The parent setter keeps the world pose, so the local position is zeroed afterwards
			// to put the fish at the path's origin.
			enemy.transform.parent = path.transform;
			enemy.transform.localPosition = new Vector3(0, 0, 0);
			enemy.GetComponent<FishAttackAI>().PathParent = path;
			fishes.Add(enemy);
			GameObject school = Child("School", level, 20, -2, -25);
			school.AddComponent<SWS.splineMove>();
			school.AddComponent<DistanceSpeed>();
			// Three fish per school: the first has an Animator and the others an Animation.
			for (int f = 0; f < 3; f++) {
				GameObject fish = Child("Fish", school, f, 0, 0);
				fish.tag = "Fish";
				if (f == 0) fish.AddComponent<Animator>(); else fish.AddComponent<Animation>();
				fishes.Add(fish);
			}
			if (levels) {
				// Every level starts inactive, so none of its scripts run until it is activated.
				level.SetActive(false);
				game.LevelArr[i] = level;
				game.PlayerPositionAtStart[i] = Child("Start", level, 0, 0, 0);
				game.HelpTextArr[i] = "Level " + i + ": hunt down the attacking shark and eat it";
			}
		}
	}
}
