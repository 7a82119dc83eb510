/*
 * Moves one of two player pieces between an inner and an outer lane on its half of the screen. A
 * touch in the lower quarter on its side arms a switch, which fires once that touch lifts. The
 * piece then eases toward the new lane, and a trigger hit on layer 8 ends the game.
 */
using UnityEngine;

public class MyPlayer : BaseClass
{
	public bool isLeft;
	public float target;
	public bool dead;
	bool isDown;
	
	public BaseClass tap;
	public BaseClass tapArrow;
	
	public GameObject explosion;
	public AudioSource xplode;
	public AudioSource swoosh;
	
	void OnEnable ()
	{
		// Starting from the current x, the first switch goes to the inner lane unless x already
		// equals it exactly.
		target = tc.position.x;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (dead) return;
		if (Game.instance.gameOver) return;
		
		Vector3 pos = tc.position;
		
		if (isLeft)
		{
			bool inp = false;
			
			for (int i=0; i<Input.touchCount; i++)
			{
				if (Input.touches[i].position.x < Screen.width/2f)
				{
					if (Input.touches[i].position.y < Screen.height/2f)
					{
						inp = true;
						break;
					}
				}
			}
			
			if (inp)
				isDown = true;
			else
			{
				if (isDown)
				{
					swoosh.Play();
					
					// The first release mirrors the hint arrow and drops it, and later releases
					// hide the tap hint.
					if (tapArrow != null)
					{
						tapArrow.tc.eulerAngles = new Vector3(0, 0, -tapArrow.tc.eulerAngles.z);
						tapArrow = null;
					}
					else
					{
						tap.gc.SetActive(false);
					}
					
					// Switches between the inner lane at -1.92 and the outer lane at -5.76.
					if (target == -1.92F) target = -5.76F;
					else target = -1.92F;
				}
				isDown = false;
			}
		}
		else
		{
			bool inp = false;
			
			for (int i=0; i<Input.touchCount; i++)
			{
				if (Input.touches[i].position.x > Screen.width/2f)
				{
					if (Input.touches[i].position.y < Screen.height/2f)
					{
						inp = true;
						break;
					}
				}
			}
			
			if (inp)
				isDown = true;
			else
			{
				if (isDown)
				{
					
					swoosh.Play();
					if (tapArrow != null)
					{
						tapArrow.tc.eulerAngles = new Vector3(0, 0, -tapArrow.tc.eulerAngles.z);
						tapArrow = null;
					}
					else
					{
						tap.gc.SetActive(false);
					}
					
					if (target == 1.92F) target = 5.76F;
					else target = 1.92F;
				}
				isDown = false;
			}
		}
		
		pos.y = Mathf.Lerp(pos.y, -4F, Time.deltaTime*10);
		// At 60 fps x closes about 42% of the gap to target per frame.
		pos.x = Mathf.Lerp(pos.x, target, Time.deltaTime*25F);
		tc.position = pos;
	}
	
	void OnTriggerEnter2D (Collider2D c)
	{
		if (dead) return;
		
		if (c.gameObject.layer == 8)
		{
			Die();
			sc.enabled = false;
		}
	}
	
	void Die ()
	{
		explosion.SetActive(true);
		xplode.Play();
		Game.instance.GameOver();
		dead = true;
	}
}
