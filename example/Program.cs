// The start. In Unity the engine builds the scenes and runs the frames; here this program does that
// host part with the stand-in engine: it builds the scenes in code, runs frames, turns typed commands
// into touches and button clicks, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builders must be registered before LoadScene(0) looks them up; the load builds the menu, and its
// scripts' Start runs only in the following RunFrame.
Scenes.Register();
SceneManager.LoadScene(0);
SceneManager.RunFrame();
Scenes.Print();
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// Found anew for each command because a scene load destroys the previous scene's objects, and
	// every builder adds its own "Buttons".
	ButtonFuncs buttons = GameObject.Find("Buttons").GetComponent<ButtonFuncs>();
	switch (words.FirstOrDefault()) {
	case "play":
		buttons.OnClick();
		break;
	case "settings":
		buttons.OpenSettings();
		break;
	case "reset":
		buttons.ResetScores();
		break;
	// "open 2" loads by build index and "open Settings" by registered name; a bare "open" goes to
	// the help text.
	case "open" when words.Length == 2:
		if (int.TryParse(words[1], out int index)) {
			buttons.OpenScene(index);
		} else {
			buttons.OpenScene(words[1]);
		}
		break;
	// The guard covers all four words: "left" drags 100 pixels, "left 35" drags 35, and "left x"
	// gets the help text.
	case "up" or "down" or "left" or "right" when words.Length == 1 || int.TryParse(words[1], out _):
		Scenes.Drag(words[0], words.Length == 1 ? 100 : int.Parse(words[1]));
		break;
	default:
		Console.WriteLine("commands: play, settings, reset, open N, open NAME, up|down|left|right [pixels], quit");
		continue;
	}
	// After a button command, this is the frame in which the new scene's scripts get Start.
	SceneManager.RunFrame();
	Scenes.Print();
}

public static class Scenes {
	// Build index 0 = menu, 1 = game, "Settings" by name.
	public static void Register() {
		SceneManager.Register(0, "Menu", () => { new GameObject("Main Camera").AddComponent<Camera>(); Buttons(); Highscore(); });
		SceneManager.Register(1, "Game", Game);
		SceneManager.Register(2, "Settings", () => { Buttons(); Highscore(); });
	}

	static void Buttons() {
		new GameObject("Buttons").AddComponent<ButtonFuncs>();
	}

	static void Highscore() {
		GameObject text = new GameObject("HighscoreText");
		text.AddComponent<Text>();
		text.AddComponent<LoadHighscore>();
	}

	static void Game() {
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<ScreenAdjust>();

		// Blank placeholder sprites named after the number each value shows, and each value's score:
		// values 0-17, as a 16-cell board can't build more.
		List<int> shown = Enumerable.Range(0, 18).Select(v => 2 << v).ToList();
		// Each sprite is named for its shown number, so value 0 prints as "2" and value 3 as "16".
		List<Sprite> sprites = shown.Select(n => new Sprite { name = n.ToString() }).ToList();
		// Kept out of the scene, this tile gets no Awake or Start and is not found by tag. Its
		// clones copy each component, so they share this sprites list and get these bounds.
		GameObject tile = new GameObject("Tile", false);
		tile.AddComponent<TileClass>().sprites = sprites;
		tile.AddComponent<SpriteRenderer>().bounds.extents = new Vector3(32, 32, 0);
		GameObject next = new GameObject("NextTile");
		next.AddComponent<TileClass>().sprites = sprites;
		next.AddComponent<SpriteRenderer>();

		// Its Awake and OnEnable run inside AddComponent, before the fields below are set; only
		// Start, on the next frame, sees them.
		GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
		manager.Tile = tile;
		manager.curScoreText = new GameObject("ScoreText").AddComponent<Text>();
		manager.highscoreText = new GameObject("GameOverHighscore").AddComponent<Text>();
		manager.scoreList = shown;
		manager.moveableList = new List<GameObject>();
		new GameObject("UserInputHandler").AddComponent<UserInputHandler>();
		GameObject gameOver = new GameObject("GameOver");
		gameOver.AddComponent<Animator>();
		gameOver.AddComponent<GameOverManager>().gManager = manager;
		Buttons();
	}

	// A one-finger drag: Began, Moved frames of 10 pixels at most, then Ended, a frame each.
	public static void Drag(string dir, int pixels) {
		int dx = dir == "right" ? 1 : dir == "left" ? -1 : 0;
		int dy = dir == "up" ? 1 : dir == "down" ? -1 : 0;
		Vector2 at = new Vector2(270, 480);
		Frame(new Touch { position = at, phase = TouchPhase.Began });
		for (int done = 0; done < pixels; done += 10) {
			// For 35 pixels the Moved steps are 10, 10, 10 and 5, so the touch ends 35 pixels from
			// where it began.
			int step = Math.Min(10, pixels - done);
			at = new Vector2(at.x + dx * step, at.y + dy * step);
			Frame(new Touch { position = at, deltaPosition = new Vector2(dx * step, dy * step), phase = TouchPhase.Moved });
		}
		Frame(new Touch { position = at, phase = TouchPhase.Ended });
	}

	static void Frame(Touch touch) {
		// RunFrame clears the touch at its end, so each touch is seen by one frame only.
		Input.SetTouch(touch);
		SceneManager.RunFrame();
	}

	public static void Print() {
		Console.WriteLine("== " + SceneManager.sceneName);
		foreach (Text text in SceneManager.objects.Select(o => o.GetComponent<Text>()).Where(t => t != null)) {
			Console.WriteLine(text.gameObject.name + ": " + text.text);
		}
		GameObject next = GameObject.Find("NextTile");
		if (next == null) {
			return;
		}
		TileClass[] tiles = GameObject.FindGameObjectsWithTag("GameTile").Select(o => o.GetComponent<TileClass>()).ToArray();
		for (int y = 0; y < 4; y++) {
			Console.WriteLine(string.Concat(Enumerable.Range(0, 4).Select(x => {
				// Cells come from tagged tiles by their board coordinates, so y 0 prints as the
				// top line; an empty cell prints ".", and each cell is padded to seven characters.
				TileClass t = tiles.FirstOrDefault(c => c.boardX == x && c.boardY == y);
				return (t == null ? "." : t.GetComponent<SpriteRenderer>().sprite.name).PadLeft(7);
			})));
		}
		Console.WriteLine("Next: " + next.GetComponent<SpriteRenderer>().sprite.name);
		Console.WriteLine("Camera aspect: " + Camera.main.aspect);
		// Only the Game builder makes "NextTile", and it also makes "GameOver", so this lookup
		// finds an object whenever Print gets this far.
		if (GameObject.Find("GameOver").GetComponent<Animator>().IsSet("GameOver")) {
			Console.WriteLine("GameOver");
		}
	}
}
