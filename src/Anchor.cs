/*
 * Pins the object to an edge, a corner or a side midpoint of the camera's view, shifted by an
 * eased screen-space offset. OnEnable runs LateUpdate at once, so the object is placed before its
 * first frame.
 */
using UnityEngine;

public class Anchor : BaseClass
{
	public enum Position
	{
		TOP,
		LEFT,
		BOTTOM,
		RIGHT,
		TOP_LEFT,
		TOP_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_RIGHT
	}
	
	public Position position;
	public Vector3 offset;
	public Vector3 offsetTo;
	
	public Camera cam;
	
	void Start ()
	{
		if (cam == null)
			cam = Camera.main;
	}
	
	void OnEnable ()
	{
		if (cam == null)
			cam = Camera.main;
		
		LateUpdate();
	}
	
	public void LateUpdate ()
	{
		// Each frame offset covers deltaTime*10 of the gap to offsetTo, about a sixth of it at 60
		// fps.
		offset = Vector3.Lerp(offset, offsetTo, Time.deltaTime*10F);
		
		Vector2 screenPos = Vector2.zero;
		
		// y and x are chosen by separate checks. For example, TOP_RIGHT on a 1920x1080 screen
		// gives (1920, 1080).
		if (position == Position.TOP ||
			position == Position.TOP_LEFT ||
			position == Position.TOP_RIGHT)
				screenPos.y = Screen.height;
				
		if (position == Position.LEFT ||
			position == Position.RIGHT)
				screenPos.y = Screen.height/2f;
				
		if (position == Position.BOTTOM ||
			position == Position.BOTTOM_LEFT||
			position == Position.BOTTOM_RIGHT)
				screenPos.y = 0;
				
		if (position == Position.LEFT ||
			position == Position.TOP_LEFT ||
			position == Position.BOTTOM_LEFT)
				screenPos.x = 0;
				
		if (position == Position.RIGHT ||
			position == Position.TOP_RIGHT ||
			position == Position.BOTTOM_RIGHT)
				screenPos.x = Screen.width;
				
		if (position == Position.TOP ||
			position == Position.BOTTOM)
				screenPos.x = Screen.width/2f;
				
		Vector3 worldPos = cam.ScreenToWorldPoint(screenPos+(Vector2)offset);
		
		// Only x and y follow the screen point, and the object keeps its own depth.
		worldPos.z = tc.position.z;
		
		tc.position = worldPos;
	}
	
	
}
