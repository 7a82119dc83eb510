using UnityEngine;

public class PauseMenu : BaseClass
{
	public void Show ()
	{
		// A time scale other than 1 is what Game.running reads as paused.
		Time.timeScale = 0F;
		gc.SetActive(true);
	}
}
