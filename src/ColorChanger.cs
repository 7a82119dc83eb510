using UnityEngine;

public class ColorChanger : BaseClass
{
	public bool color1;
	public Material mat;
	public bool keepAlpha;
		
	void LateUpdate ()
	{
		Color c;
		if (color1)
			c = ColorManager.instance.colors.color1;
		else
			c = ColorManager.instance.colors.color2;
			
		// keepAlpha copies the sprite's alpha only after the sprite has been set, so it applies
		// just to the material, text and camera below.
		if (sc != null)
		{
			sc.color = c;
			if (keepAlpha)
				c.a = sc.color.a;
		}
		
		if (mat != null)
			mat.color = c;
			
		if (txt != null)
		{
			// The text keeps its own alpha when keepAlpha is set.
			if (keepAlpha)
				c.a = txt.color.a;
			txt.color = c;
		}
			
		if (cm != null)
			cm.backgroundColor = c;
	}
	
}
