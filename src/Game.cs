/*
 * Holds the match state and links menus, scoring, colour cycling and video recording. Awake parses
 * the level JSON into static lists once per application run. Play starts a match, or reloads after
 * a loss. GameOver reports the score and shows results after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : BaseClass
{
	public static Game instance;
	
	public Spawner rowSpawner;
	
	public bool started;
	public GameObject swipe;
	
	public static bool firstRow = false;
	public Font font;
	public bool gameOver;
	public TextMesh scoreText;
	int _score;
	
	static bool firstTime = true;
	public static List<List<List<int>>> parts = new List<List<List<int>>>();
	public static List<List<List<int>>> partsUse = new List<List<List<int>>>();
	
	public TextAsset levelsJson;
	
	
	public Material speedBeltMaterial;
	public int testPart;
	
	public BaseClass pauseButton;
	public BaseClass hang;
	
	/// <summary>
	/// This is true only while the match has started, the time scale is 1 and the game is not lost.
	/// ColorManager.Run checks it.
	/// </summary>
	public bool running
	{
		get { return started && Time.timeScale == 1F && !gameOver; }
	}
	
	public int score
	{
		set
		{
			_score = value;
			scoreText.text = _score.ToString();
		}
		get { return _score; }
	}
	
	void Awake ()
	{
		if (firstTime)
		{
			QualitySettings.antiAliasing = 0;
			firstTime = false;
			
			// MiniJSON yields numbers as long, hence the double cast. The data is a list of parts,
			// each a list of rows of ints.
			List<object> o = (List<object>)MiniJSON.Json.Deserialize(levelsJson.text);
			for (int i=0; i<o.Count; i++)
			{
				List<object> part = (List<object>)o[i];
				parts.Add( new List<List<int>>() );
				for (int k=0; k<part.Count; k++)
				{
					List<object> row = (List<object>)part[k];
					parts[i].Add( new List<int>() );
					for (int m=0; m<row.Count; m++)
						parts[i][k].Add( (int)((long)row[m]) );
				}
			}
			
			for (int i=0; i<parts.Count; i++)
				partsUse.Add (parts[i]);
				
			System.GC.Collect ();
		}
		
		Application.targetFrameRate = 60;
		
		instance = this;
		// ColorManager survives reloads, so its previous colour loop is stopped here, and Play
		// starts a new one.
		ColorManager.instance.StopAllCoroutines();
	}
	
	public void Play ()
	{
		// After a loss, Play reloads the scene with auto start instead of resuming.
		if (gameOver)
		{
			MenuManager.autoStart = true;
			MenuManager.instance.Reload();
			return;
		}
		
		MenuManager.thumbnailPath = null;
		Everyplay.StartRecording();
		
		started = true;
		
		MenuManager.instance.ShowScreen("Hud");
		ColorManager.instance.StartCoroutine(ColorManager.instance.Run());
	}
	
	IEnumerator CoThumb ()
	{
		yield return new WaitForSeconds(0.1F);
		Everyplay.TakeThumbnail();
		
	}
	
	public void GameOver ()
	{
		if (gameOver) return;
		StartCoroutine(CoThumb());
		
		gameOver = true;
		pauseButton.gc.SetActive(false);
		
		Time.timeScale = 1F;
		
		MenuManager.instance.bannerDelay = 0.5F;
		
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			GooglePlayManager.instance.submitScore(MenuManager.instance.droidLeaderboard, score);
			for (int i=0; i<MenuManager.instance.droidScoreAchievements.Length; i++)
			{
				// An achievement with threshold 0 is reported only for a score of exactly 0. Any
				// other needs a score at or above its threshold, e.g. threshold 10 with score 12.
				if (MenuManager.instance.droidScoreAchievements[i].score == 0)
				{
					if (score == 0)
						GooglePlayManager.instance.reportAchievement(MenuManager.instance.droidScoreAchievements[i].id);
				}
				else if (score >= MenuManager.instance.droidScoreAchievements[i].score)
					GooglePlayManager.instance.reportAchievement(MenuManager.instance.droidScoreAchievements[i].id);
			}
		}
		
		StartCoroutine(CoGameOver());
	}
	
	IEnumerator CoGameOver ()
	{
		yield return new WaitForSeconds(0.8F);
		
		Everyplay.SetMetadata("score", _score);
		Everyplay.StopRecording();
		
		MenuManager.instance.ShowScreen("Results");
	}
	
	void OnApplicationPause (bool paused)
	{
		if (paused && running && !gameOver)
			MenuManager.instance.pauseMenu.Show();
	}
	
	void Update ()
	{
		// C# % keeps the sign, so at time 1.3 the offset is -5.2 % 1 = -0.2, always in (-1, 0].
		speedBeltMaterial.mainTextureOffset = new Vector2( -Time.time*4F%1F, 0);
	}
}
