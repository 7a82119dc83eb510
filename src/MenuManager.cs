/*
 * Keeps exactly one object of screens active at a time. It publishes itself through the static
 * instance field, which Awake sets. When autoStart is set before a reload, Start begins the next
 * round on its own.
 */
using UnityEngine;

public class MenuManager : BaseClass
{
	[System.Serializable]
	public class ScoreAchievement
	{
		public string id;
		public int score;
	}
	
	public static MenuManager instance;
	public static bool autoStart;
	public static string thumbnailPath;
	
	public GameObject[] screens;
	public PauseMenu pauseMenu;
	public float bannerDelay;
	public string droidLeaderboard;
	public ScoreAchievement[] droidScoreAchievements;
	
	void Awake ()
	{
		instance = this;
	}
	
	void Start ()
	{
		// A scene reloaded by Game.Play after game over starts the next round by itself.
		if (autoStart)
		{
			autoStart = false;
			Game.instance.Play();
		}
	}
	
	public void ShowScreen (string name)
	{
		// A name that matches no screen leaves every screen hidden.
		for (int i=0; i<screens.Length; i++)
			screens[i].SetActive(screens[i].name == name);
	}
	
	public void Reload ()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
}
