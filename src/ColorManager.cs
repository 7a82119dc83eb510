/*
 * Keeps one persistent pair of shared colours that ColorChanger objects read. Run picks a
 * different scheme every ten seconds while the game runs, and Update eases the colours toward it.
 */
using UnityEngine;
using System.Collections;

public class ColorManager : BaseClass
{
	[System.Serializable]
	public class ColorScheme
	{
		public Color color1 = Color.black;
		public Color color2 = Color.white;
	}
	
	public static ColorManager instance;
	public ColorScheme[] schemes;
	public int index;
	[HideInInspector]
	public ColorScheme colors;
	
	void Awake ()
	{
		if (instance != null)
		{
			Destroy(gc);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(this);
		
		index = 0;
		colors.color1 = schemes[index].color1;
		colors.color2 = schemes[index].color2;
	}
	
	public IEnumerator Run ()
	{
		while (true)
		{
			if (Game.instance.running)
			{
				int newIndex = Random.Range(0, schemes.Length);
				if (newIndex == index)
				{
					// Shifting by 1 to Length-2 and then wrapping avoids a repeat. With 4 schemes
					// and index 2, the result is 3 or 0.
					newIndex += Random.Range(1, schemes.Length-1);
					newIndex = newIndex%schemes.Length;
				}
				
				index = newIndex;
			}
			
			yield return new WaitForSeconds(10F);
		}
	}
	
	void Update ()
	{
		colors.color1 = Color.Lerp(colors.color1, schemes[index].color1, Time.deltaTime*5F);
		colors.color2 = Color.Lerp(colors.color2, schemes[index].color2, Time.deltaTime*5F);
	}
}
