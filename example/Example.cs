//A console example that plays the Unity engine's part for the game in src/Assets. It builds the scene in code, runs the frame loop,
//feeds keyboard input from typed commands and prints the board as text. Blank sprites stand for the art.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Example {
	public static LevelManager manager;
	public static PlayerController player;
	private static GameObject wallPrefab;
	private static GameObject switchPrefab;
	private const string Commands = "commands: up, down, left, right, wait [frames]; fire, r, esc";

	public static void Main() {
		Load();
		Console.WriteLine(Board());
		string line;
		while (!Application.quitAsked && (line = Console.ReadLine()) != null) {
			if (!Command(line)) {
				Console.WriteLine(Commands);
			} else if (!Application.quitAsked) {
				Console.WriteLine(Board());
			}
		}
	}

	public static void Load() {
		//Loads the scene afresh; the prefabs are assets, kept out of the scene
		if (!wallPrefab) {
			wallPrefab = new GameObject("Wall");
			WallController wall = wallPrefab.AddComponent<WallController>();
			wallPrefab.AddComponent<Collider2D>();
			wall.childSprite = Part("Sprite", wallPrefab);
			wall.topShadow = Part("Top Shadow", wallPrefab);
			wall.rightShadow = Part("Right Shadow", wallPrefab);
			wall.cornerShadowA = Part("Corner Shadow A", wallPrefab);
			wall.cornerShadowB = Part("Corner Shadow B", wallPrefab);
			wall.bottomShadow = Part("Bottom Shadow", wallPrefab);
			wall.floorTint = Part("Floor Tint", wallPrefab);
			switchPrefab = new GameObject("Switch");
			switchPrefab.AddComponent<SwitchController>().frames = new Sprite[] {new Sprite(), new Sprite()};
			switchPrefab.AddComponent<SpriteRenderer>();
			switchPrefab.AddComponent<Collider2D>();
		}
		// Clearing after the prefabs are made takes them out of the scene, so FindObjectsOfType
		// never returns a prefab; every object of the last load goes too.
		GameObject.scene.Clear();
		// A pending request is dropped, or Frames would load again at the end of every frame; quit
		// is reset so frames run after an earlier esc.
		Application.levelAsked = -1;
		Application.quitAsked = false;
		// A fixed step of 0.02 makes 50 frames one second of game time.
		Time.deltaTime = 0.02f;
		Time.timeSinceLevelLoad = 0;

		LevelData first = Level("First Target", "EEEEEEEEFFF", "EEEEWWW");
		LevelData second = Level("Second Target", "", "", "", "EEEEEEEEWWW");
		LevelData start = Level("Start Level", "WWWWWWWWWWWW", "WFFFFFFFFFFW", "WFSFFFSFFFFW", "WFFFFFFFFFFW", "WWWWWWWWWWWW");
		start.switchTargets.AddRange(new LevelData[] {first, second});

		GameObject body = new GameObject("Player");
		player = body.AddComponent<PlayerController>();
		player.frames = new Sprite[] {new Sprite(), new Sprite(), new Sprite(), new Sprite()};
		player.shadow = Part("Player Shadow", body);
		body.AddComponent<SpriteRenderer>();
		body.AddComponent<Rigidbody2D>();
		body.AddComponent<Collider2D>();

		GameObject managerObject = new GameObject("Level Manager");
		manager = managerObject.AddComponent<LevelManager>();
		managerObject.AddComponent<GUIText>();
		manager.wallPrefab = wallPrefab;
		manager.switchPrefab = switchPrefab;
		manager.player = body;
		manager.startLevel = start;
		// The scene has no switch before Awake, the prefab having been cleared out of it, so the
		// player can only be placed after it.
		manager.Awake();
		body.transform.position = GameObject.FindObjectsOfType<SwitchController>()[0].transform.position;	//The player starts on the first switch
	}

	private static GameObject Part(string name, GameObject parent) {
		GameObject part = new GameObject(name);
		part.AddComponent<SpriteRenderer>();
		part.transform.parent = parent.transform;
		return part;
	}

	private static LevelData Level(string name, params string[] rows) {
		//A level as wide as its longest row and as tall as its rows; tiles past a row's end are E
		LevelData level = new GameObject(name).AddComponent<LevelData>();
		// At least one row is needed, since Max throws on none. Rows "EEEEEEEEFFF" and "EEEEWWW"
		// give 11 x 2 tiles, the second padded with four E.
		level.hTiles = rows.Max(row => row.Length);
		level.vTiles = rows.Length;
		level.switchTargets = new List<LevelData>();
		level.tileList = new List<string>();
		for (int i = 0; i < level.hTiles * level.vTiles; i++) {
			Vector2 at = level.unpack(i);
			string row = at.y < rows.Length ? rows[(int) at.y] : "";
			level.tileList.Add(at.x < row.Length ? row[(int) at.x].ToString() : "E");
		}
		return level;
	}

	public static bool Command(string line) {
		//Runs one typed command; false for an unknown one, which runs no frame
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		// A second word must parse as a count, later words are ignored, and a count of zero or
		// less runs no frame.
		if (words.Length == 0 || words.Length > 1 && !int.TryParse(words[1], out frames)) {
			return false;
		}
		switch (words[0]) {
			case "up": Hold("Vertical", 1, frames); break;
			case "down": Hold("Vertical", -1, frames); break;
			case "left": Hold("Horizontal", -1, frames); break;
			case "right": Hold("Horizontal", 1, frames); break;
			case "wait": Hold("Vertical", 0, frames); break;
			case "fire": Input.buttonsDown.Add("Fire1"); Frames(1); break;
			case "r": Input.keysDown.Add(KeyCode.R); Frames(1); break;
			case "esc": Input.keysDown.Add(KeyCode.Escape); Frames(1); break;
			default: return false;
		}
		return true;
	}

	private static void Hold(string axis, float value, int frames) {
		Input.axes[axis] = value;
		Frames(frames);
		// Released after the frames, so the next command starts with no axis held.
		Input.axes[axis] = 0;
	}

	public static void Frames(int count) {
		// Each frame follows Unity's order: FixedUpdate, the physics step, then Update. Pressed
		// keys are cleared only after every Update has seen them, and a requested level loads
		// last, so the frames left run on the new manager and player.
		for (int frame = 0; frame < count && !Application.quitAsked; frame++) {
			Time.timeSinceLevelLoad += Time.deltaTime;
			// The stub calls no Update itself, so an inactive player has to be skipped here.
			if (player.gameObject.activeSelf) { player.FixedUpdate(); }
			Physics2D.Simulate(Time.deltaTime);
			manager.Update();
			if (player.gameObject.activeSelf) { player.Update(); }
			foreach (WallController wall in GameObject.FindObjectsOfType<WallController>()) {
				wall.Update();
			}
			Input.buttonsDown.Clear();
			Input.keysDown.Clear();
			if (Application.levelAsked >= 0) { Load(); }
		}
	}

	public static string Board() {
		//# raised, . lowered, S an active object in the world grid; then the player's position and the GUIText
		StringBuilder board = new StringBuilder();
		for (int j = 0; j < manager.yTile; j++) {
			for (int i = 0; i < manager.xTile; i++) {
				GameObject thing = manager.worldGrid[i, j];
				board.Append(thing && thing.activeSelf ? 'S' : manager.baseTiles[i, j].GetComponent<WallController>().raised ? '#' : '.');
			}
			board.AppendLine();
		}
		// Invariant formatting keeps a point as the decimal mark in any culture.
		board.Append(FormattableString.Invariant($"player {player.transform.position.x:F2} {player.transform.position.y:F2}"));
		string text = manager.GetComponent<GUIText>().text;
		return text == "" ? board.ToString() : board.AppendLine().Append(text).ToString();
	}
}
