/*
 * Plays the example's scene through Engine, one frame at a time, and checks the game from outside:
 * rounds, scrolling, block pools, taps, crashes, scores, colours, anchors and the Facebook loader.
 * The constructor resets the engine's static state, puts a fresh GooglePlayManager in place and
 * reloads scene 0 before each test. Because that state is static and shared, parallel test runs
 * are disabled. Tap, Hit and Until feed input and advance frames for the tests.
 */
using System;
using System.Collections;
using FB;
using UnityEngine;
using Xunit;
using static Program;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene, frame by frame, through the engine stand-in.
public class GameTests
{
	Game game;
	Level[] levels;
	MyPlayer left, right;
	/// <summary>
	/// xUnit builds a new GameTests for each test, so every test starts with a GooglePlayManager
	/// that has no scores or achievements.
	/// </summary>
	GooglePlayManager googlePlay = GooglePlayManager.instance = new GooglePlayManager();

	public GameTests ()
	{
		Engine.Reset();
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		Engine.scenes.Clear();
		Engine.scenes.Add(Scene);
		Engine.Load(0);
		game = Game.instance;
		// FindObjectsOfType follows the order in which objects were created. So levels[0] is the
		// left track, built first by Track(-3.84, true).
		levels = Object.FindObjectsOfType<Level>();
		left = levels[0].player;
		right = levels[1].player;
	}

	void Play ()
	{
		game.Play();
		// The cars turn active during the first frame, so their Start and Update first run in the
		// second.
		Frames(2);
	}

	static void Until (Func<bool> done)
	{
		// The cap of 3000 frames is 50 s of game time. On timeout the loop returns silently, and
		// the assertions that follow report the failure.
		for (int i = 0; i < 3000 && !done(); i++)
			Engine.Frame();
	}

	// A finger pressed for a frame at a point of the screen, then lifted.
	static void Tap (float x, float y)
	{
		Input.touches = new[] { new Touch { position = new Vector2(x, y) } };
		Engine.Frame();
		Input.touches = new Touch[0];
		Engine.Frame();
	}

	// A block from the pool dropped onto the car.
	void Hit (MyPlayer car, int layer = 8)
	{
		// The block is always taken from the left track's pool, even when it is dropped on the
		// right car. With zero distance between the centres, the two boxes overlap whatever their
		// sizes.
		Block block = levels[0].blockSpawner.Spawn<Block>();
		block.gc.layer = layer;
		block.tc.position = car.tc.position;
		Engine.Frame();
	}

	[Fact]
	public void PlayStartsARound ()
	{
		Frames(2);
		Assert.False(left.gc.activeSelf);
		game.Play();
		Assert.True(game.started);
		Assert.Equal("Hud", Shown());
		Assert.Contains("Everyplay: StartRecording", Debug.logs);
		Assert.NotEqual(0, ColorManager.instance.index);
		Engine.Frame();
		Assert.True(left.gc.activeSelf && right.gc.activeSelf);
	}

	[Fact]
	public void TheLevelsAreParsed ()
	{
		Assert.Equal(2, Game.parts.Count);
		Assert.Equal(new[] { 1, 0 }, Game.parts[1][0]);
		Assert.Equal(Game.parts, Game.partsUse);
	}

	[Fact]
	public void TracksScrollAndTheLeftOneScores ()
	{
		Play();
		Frames(100);
		Transform track = levels[0].tc;
		float y = track.position.y;
		Engine.Frame();
		float step = y - track.position.y;
		// Between 0.2 and 20/60 units per frame means a scrolling speed of 12 to 20 units a second
		// at 60 frames.
		Assert.True(step > 0.2F && step < 20F/60);
		Assert.Equal(-(int)Mathf.Round(track.position.y/1.92F), levels[0].gridY);
		// For example, the track at y -9.6 gives gridY 9.6/1.92 = 5 rows, and the score is (5+3)/4
		// = 2 by integer division.
		Assert.Equal((levels[0].gridY + 3)/4, game.score);
		Assert.Equal(game.score.ToString(), game.scoreText.text);
		Assert.Equal(-Time.time*4F%1F, game.speedBeltMaterial.mainTextureOffset.x);
		// A crash of the right car stops the left track too: after 120 frames it moves less than
		// 0.001 per frame.
		Hit(right);
		Frames(120);
		y = track.position.y;
		Engine.Frame();
		Assert.InRange(y - track.position.y, 0, 0.001F);
	}

	[Fact]
	public void TracksSpawnBlocksAndRetireThem ()
	{
		Play();
		left.gc.SetActive(false);
		right.gc.SetActive(false);
		Level track = levels[0];
		Until(() => track.block != null && levels[1].block != null);
		Block first = track.block;
		Assert.Same(track.tc, first.tc.parent);
		Assert.Contains(first.tc.localPosition.x, new[] { -1.92F, 1.92F });
		Assert.InRange(first.length, 2, 9);
		Assert.Equal(new Vector3(38.4F, first.length*19.2F, 1), first.tc.localScale);
		Assert.True(!first.c.color1 && levels[1].block.c.color1);
		Until(() => track.block != first);
		// The gap from the end of one block to the start of the next is 5 to 9 rows of 1.92, with
		// a small tolerance.
		Assert.InRange((track.block.tc.localPosition.y - first.tc.localPosition.y)/1.92F - first.length, 4.99F, 9.01F);
		Until(() => !first.gc.activeSelf);
		Assert.True(first.tc.position.y < -(18 + first.length*1.92F));
		Assert.Contains(first, track.blockSpawner.list);
	}

	[Fact]
	public void AnEmptyPoolMakesACopyAndRetiredOnesGoBack ()
	{
		Spawner pool = levels[0].blockSpawner;
		Assert.Equal(pool.amount, pool.list.Count);
		for (int i = 0; i < pool.amount; i++)
			pool.Spawn();
		Spawnable extra = pool.Spawn();
		Assert.Contains("INSTANTIATING Block", Debug.logs);
		Assert.True(extra.gc.activeSelf && extra != pool.original);
		pool.Retire(extra);
		Assert.False(extra.gc.activeSelf);
		Assert.Same(pool.tc, extra.tc.parent);
		Assert.Same(extra, pool.Spawn());
	}

	[Fact]
	public void TapsInABottomQuarterSwitchThatCarsLane ()
	{
		Play();
		BaseClass arrow = left.tapArrow;
		Tap(100, 100);
		// Screen point (100, 100) maps to world (-4.4, -7.6), in the left car's bottom quarter.
		// The first tap sends the car to the outer lane, and the second sends it back.
		Assert.Equal(-5.76F, left.target);
		Assert.True(left.swoosh.isPlaying && left.tap.gc.activeSelf);
		Assert.Equal(-90, arrow.tc.eulerAngles.z);
		Tap(100, 100);
		Assert.Equal(-1.92F, left.target);
		Assert.False(left.tap.gc.activeSelf);
		// The right car is moved off its lane and row to show that taps bring it to 5.76, and
		// easing brings it back to y -4, within 60 frames.
		right.tc.position = new Vector3(1.92F, 0, 0);
		Tap(600, 100);
		Frames(60);
		Assert.Equal(5.76F, right.tc.position.x, 3);
		Assert.Equal(-4F, right.tc.position.y, 3);
	}

	[Fact]
	public void TapsOutsideACarsQuarterMoveItNot ()
	{
		Play();
		// Taps at y 700 lie above the bottom quarter and move nothing. Only the third tap moves
		// the right car outward.
		Tap(100, 700);
		Tap(600, 700);
		Tap(600, 100);
		Assert.Equal(-1.92F, left.target);
		Assert.False(left.swoosh.isPlaying);
		Assert.Equal(5.76F, right.target);
	}

	[Fact]
	public void ACrashEndsTheRound ()
	{
		Play();
		GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
		// Pausing while a round runs sets timeScale to 0. The crash in Hit still registers,
		// because triggers are checked every frame, and the crash resets timeScale to 1.
		Engine.Pause(true);
		Hit(left);
		Assert.True(left.dead && left.explosion.activeSelf && left.xplode.isPlaying && !left.sc.enabled);
		Assert.True(game.gameOver && !game.pauseButton.gc.activeSelf && Time.timeScale == 1);
		Assert.Equal(0, googlePlay.scores["best"]);
		Assert.Equal(new[] { "zero" }, googlePlay.achievements);
		// The thumbnail is taken within 47 frames of the crash, and the Results screen replaces
		// the Hud within 49.
		Frames(47);
		Assert.Contains("Everyplay: TakeThumbnail", Debug.logs);
		Assert.Equal("Hud", Shown());
		Frames(2);
		Assert.Equal("Results", Shown());
		Assert.Equal("Everyplay: StopRecording", Debug.logs[^1]);
		Assert.Contains("Everyplay: SetMetadata score 0", Debug.logs);
	}

	[Fact]
	public void OtherLayersCrashNothingAndASecondCrashNothingMore ()
	{
		Play();
		GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
		Hit(left, 0);
		Assert.False(left.dead || game.gameOver);
		// Only one score submission and one StopRecording are expected, although both cars are
		// hit.
		Hit(left);
		Hit(right);
		Assert.True(right.dead);
		Frames(60);
		Assert.Single(Debug.logs, line => line.StartsWith("Google Play: score"));
		Assert.Single(Debug.logs, line => line == "Everyplay: StopRecording");
	}

	[Fact]
	public void GooglePlayGetsTheScoreOnlyWhenConnected ()
	{
		Play();
		game.GameOver();
		Assert.Empty(googlePlay.scores);
		GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
		foreach (int score in new[] { 9, 10 })
		{
			game.gameOver = false;
			game.score = score;
			game.GameOver();
		}
		// The best score per leaderboard keeps 10. Only "ten" is expected among the achievements.
		Assert.Equal(10, googlePlay.scores["best"]);
		Assert.Equal(new[] { "ten" }, googlePlay.achievements);
	}

	[Fact]
	public void PlayAfterGameOverReloadsAndStartsTheNextRound ()
	{
		Play();
		ColorManager colors = ColorManager.instance;
		int parts = Game.parts.Count;
		Hit(left);
		game.Play();
		Frames(2);
		// The reload builds a new Game, while ColorManager survives it as the only instance.
		// Game.parts is not filled a second time.
		Assert.True(Game.instance != game && Game.instance.started && !MenuManager.autoStart);
		Assert.Equal("Hud", Shown());
		Assert.Same(colors, Assert.Single(Object.FindObjectsOfType<ColorManager>()));
		Assert.Equal(parts, Game.parts.Count);
	}

	[Fact]
	public void LeavingTheScreenPausesOnlyARunningRound ()
	{
		PauseMenu menu = MenuManager.instance.pauseMenu;
		// Before Play, and again after a crash, leaving the screen does not show the pause menu.
		Engine.Frame();
		Engine.Pause(true);
		Assert.False(menu.gc.activeSelf);
		Play();
		Engine.Pause(true);
		Assert.True(menu.gc.activeSelf);
		Assert.False(game.running);
		menu.gc.SetActive(false);
		Hit(left);
		Engine.Pause(true);
		Assert.False(menu.gc.activeSelf);
	}

	[Fact]
	public void ColoursEaseTowardASchemeChosenEveryTenSeconds ()
	{
		ColorManager colors = ColorManager.instance;
		Assert.Equal(colors.schemes[0].color1, colors.colors.color1);
		Play();
		left.gc.SetActive(false);
		right.gc.SetActive(false);
		int first = colors.index;
		// 300 frames are 5 s, by which time color2 has eased to the chosen scheme. At 600 frames,
		// 10 s, a different scheme has been chosen.
		Frames(300);
		Assert.Equal(colors.schemes[first].color2.g, colors.colors.color2.g, 3);
		Assert.Equal(colors.colors.color2, Camera.main.backgroundColor);
		Assert.Equal(colors.colors.color1, game.scoreText.color);
		Frames(300);
		Assert.NotEqual(first, colors.index);
	}

	[Fact]
	public void SchemesChangeOnlyWhileRunningAndKeepAlphaKeepsOwnAlpha ()
	{
		Play();
		ColorManager colors = ColorManager.instance;
		// Run is stepped by hand. While the round runs, each step picks a different scheme, and
		// while paused it keeps the current one.
		IEnumerator run = colors.Run();
		for (int i = 0; i < 30; i++)
		{
			int index = colors.index;
			run.MoveNext();
			Assert.NotEqual(index, colors.index);
		}
		Engine.Pause(true);
		int paused = colors.index;
		run.MoveNext();
		Assert.Equal(paused, colors.index);
		GameObject label = new GameObject("Label");
		SpriteRenderer sprite = label.AddComponent<SpriteRenderer>();
		TextMesh text = label.AddComponent<TextMesh>();
		sprite.color = new Color(0, 0, 0, 0.5F);
		text.color = new Color(0, 0, 0, 0.25F);
		label.AddComponent<ColorChanger>().keepAlpha = true;
		Engine.Frame();
		Color c = colors.colors.color2;
		Assert.Equal(new Color(c.r, c.g, c.b, 0.5F), sprite.color);
		Assert.Equal(new Color(c.r, c.g, c.b, 0.25F), text.color);
	}

	[Fact]
	public void AnchorsHoldObjectsToTheScreen ()
	{
		Transform score = game.scoreText.transform, pause = game.pauseButton.tc;
		score.position = new Vector3(0, 0, 2);
		Engine.Frame();
		// 9.6 is the top edge of the view, and 6.4 the right edge: 320 pixels times 0.02.
		Assert.Equal(9.6F, score.position.y, 3);
		Assert.Equal(6.4F, pause.position.x, 3);
		score.GetComponent<Anchor>().offsetTo = new Vector3(-50, -100, 0);
		Frames(60);
		// The offset of (-50, -100) pixels times 0.02 gives (-1, -2) world units, so y eases to
		// 9.6 - 2 = 7.6. The anchor leaves z at 2.
		Assert.Equal(-1F, score.position.x, 3);
		Assert.Equal(7.6F, score.position.y, 3);
		Assert.Equal(2F, score.position.z);
	}

	[Fact]
	public void TheFacebookLoaderHandsOnOneIOSFacebook ()
	{
		Engine.Frame();
		IOSFacebook fb = CompiledFacebookLoader.facebook as IOSFacebook;
		Assert.True(fb != null);
		CompiledFacebookLoader.facebook = null;
		// The load is applied at the end of the first frame, and Start runs in the second. The
		// same IOSFacebook comes back because its holder object was kept through
		// DontDestroyOnLoad.
		Application.LoadLevel(0);
		Frames(2);
		Assert.Same(fb, CompiledFacebookLoader.facebook);
	}
}
