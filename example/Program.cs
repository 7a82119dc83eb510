// The host's part, which Unity does on a phone: builds the scene, runs frames, gives touches, presses Play.
using System;
using System.IO;
using System.Linq;
using Facebook;
using UnityEngine;

public class Program
{
	static void Main ()
	{
		// Load sends Awake and OnEnable to what Scene built before it returns. No Start has run
		// yet, because Start waits for the first Engine.Frame.
		Engine.scenes.Add(Scene);
		Engine.Load(0);
		Game.instance.Play();
		Console.WriteLine("Screen: " + Shown());
		// The player has signed in to Google Play.
		GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
		int score = 0;
		// At 1/60 s of game time a frame, 3600 frames make a minute of play. The loop stops early
		// at game over.
		for (int f = 0; f < 3600 && !Game.instance.gameOver; f++)
		{
			// Every 40 frames a finger taps a bottom quarter, left then right.
			Input.touches = f%40 < 5 ? new[] { new Touch { position = new Vector2(f%80 < 40 ? 100 : 540, 100) } } : new Touch[0];
			Engine.Frame();
			// The assignment inside the concatenation updates the local, so each new score prints
			// once.
			if (Game.instance.score != score)
				Console.WriteLine("Score: " + (score = Game.instance.score));
		}
		Console.WriteLine("Crash: game over");
		// Sixty frames outlast the 49 that the tests wait after a crash before the Results screen
		// shows.
		Frames(60);
		Console.WriteLine("Screen: " + Shown());
		Game.instance.Play();
		// Play after game over reloads the scene. The first frame applies the load at its end, and
		// the second runs MenuManager.Start, which starts the round. So Game.instance below is the
		// reloaded scene's Game.
		Frames(2);
		Console.WriteLine("Scene reloaded; next round started: " + Game.instance.started + ", screen: " + Shown());
		Engine.Pause(true);
		Console.WriteLine("App left the screen; pause menu shown: " + MenuManager.instance.pauseMenu.gc.activeSelf);
	}

	public static void Frames (int n)
	{
		for (int i = 0; i < n; i++)
			Engine.Frame();
	}

	public static string Shown ()
	{
		// First throws if no screen is active, which is what ShowScreen leaves when given a name
		// that no screen has.
		return MenuManager.instance.screens.First(s => s.activeSelf).name;
	}

	// The game's scene, as Unity would load it.
	public static void Scene ()
	{
		Camera cam = Make<Camera>("Camera");
		// With Screen.height 960 this gives 2*9.6/960 = 0.02 world units per pixel. The view then
		// spans y -9.6 to 9.6, and x -6.4 to 6.4 across the 640-pixel width.
		cam.orthographicSize = 9.6F;
		cam.transform.position = new Vector3(0, 0, -10);
		cam.gameObject.AddComponent<ColorChanger>();
		Make<ColorManager>("Colors").schemes = new[] { Scheme(0.1F), Scheme(0.3F), Scheme(0.5F) };
		Game game = Make<Game>("Game");
		// File.ReadAllText throws if levels.json is missing beside the built program.
		game.levelsJson = new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "levels.json")) };
		game.speedBeltMaterial = new Material();
		game.scoreText = Make<TextMesh>("Score");
		game.scoreText.gameObject.AddComponent<Anchor>().position = Anchor.Position.TOP;
		game.scoreText.gameObject.AddComponent<ColorChanger>().color1 = true;
		game.pauseButton = Make<BaseClass>("Pause");
		game.pauseButton.gc.AddComponent<Anchor>().position = Anchor.Position.TOP_RIGHT;
		MenuManager menu = Make<MenuManager>("Menus");
		// ShowScreen loops over screens, so the screens must be set before it is called.
		menu.screens = new[] { new GameObject("Menu"), new GameObject("Hud"), new GameObject("Results") };
		menu.ShowScreen("Menu");
		menu.pauseMenu = Make<PauseMenu>("Pause menu");
		menu.pauseMenu.gc.SetActive(false);
		menu.droidLeaderboard = "best";
		// The first achievement keeps score 0, so any finished round reaches it. The tests see
		// "zero" reported after a crash at score 0.
		menu.droidScoreAchievements = new[] { new MenuManager.ScoreAchievement { id = "zero" }, new MenuManager.ScoreAchievement { id = "ten", score = 10 } };
		// The left track at -3.84 has lanes at -5.76 and -1.92. Its car starts at x/2 = -1.92, the
		// inner lane, and the right track mirrors this.
		Track(-3.84F, true);
		Track(3.84F, false);
		Make<IOSFacebookLoader>("Facebook");
	}

	static T Make<T> (string name, float x = 0, float y = 0) where T : Component, new()
	{
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		return g.AddComponent<T>();
	}

	static ColorManager.ColorScheme Scheme (float hue)
	{
		return new ColorManager.ColorScheme { color1 = new Color(hue, 0.1F, 0.2F), color2 = new Color(1, 1 - hue, 0.8F) };
	}

	// A track at x, its lanes at x -/+ 1.92, with its block pool and its car in the inner lane.
	static void Track (float x, bool isLeft)
	{
		Level level = Make<Level>("Level", x);
		level.blockSpawner = Make<Spawner>("Blocks", x);
		Block block = Make<Block>("Block", x);
		level.blockSpawner.original = block;
		// The tests show that a block on layer 0 crashes nothing, so this layer is what lets
		// blocks crash a car.
		block.gc.layer = 8;
		block.gc.AddComponent<SpriteRenderer>();
		block.c = block.gc.AddComponent<ColorChanger>();
		// Spawned blocks get a localScale of 38.4 by 19.2 times their length. That makes this 0.1
		// box 3.84 wide, one lane, and 1.92 tall per length unit.
		block.gc.AddComponent<BoxCollider2D>().size = new Vector2(0.1F, 0.1F);
		MyPlayer car = level.player = Make<MyPlayer>("Car", x/2, -4);
		car.isLeft = isLeft;
		car.gc.AddComponent<SpriteRenderer>();
		car.gc.AddComponent<BoxCollider2D>();
		car.gc.AddComponent<Rigidbody2D>();
		car.explosion = new GameObject("Explosion");
		car.explosion.SetActive(false);
		car.swoosh = car.gc.AddComponent<AudioSource>();
		car.xplode = car.gc.AddComponent<AudioSource>();
		car.tap = Make<BaseClass>("Tap", x/2, -7);
		car.tapArrow = Make<BaseClass>("Arrow", x/2, -6);
		car.tapArrow.tc.eulerAngles = new Vector3(0, 0, 90);
		// Cars stay inactive until a round starts. The tests see them active one frame after Play.
		car.gc.SetActive(false);
	}
}
