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
			
		// keepAlpha keeps the sprite's own alpha, which the material and camera below take too.
		if (sc != null)
		{
			if (keepAlpha)
				c.a = sc.color.a;
			sc.color = c;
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
