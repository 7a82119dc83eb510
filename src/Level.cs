/*
 * Scrolls the level downward. For each grid row passed, it counts score and spawns blocks parented
 * to the level so they move with it.
 */
using UnityEngine;
using System.Collections;

public class Level : BaseClass
{
	public MyPlayer player;
	
	public int gridY;
	public Spawner blockSpawner;
	public Block block;
	public Color color;
	int nextBlock = 10;
	float speed = 12;
	
	int scoreCount = 3;
	
	// Use this for initialization
	IEnumerator Start ()
	{
		nextBlock = Random.Range(8, 12);
		
		while (!Game.instance.started)
			yield return 0;
			
		player.gc.SetActive(true);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!Game.instance.started) return;
		
		if (Game.instance.gameOver)
		{
			tc.position -= new Vector3(0, Time.deltaTime*speed, 0);
			speed = Mathf.Lerp(speed, 0, Time.deltaTime*5F);
			return;
		}
			
		tc.position -= new Vector3(0, Time.deltaTime*speed, 0);
		// Dividing by speed slows the ramp toward 20. At 60 fps and speed 12, about 0.14% of the
		// gap closes per frame.
		speed = Mathf.Lerp(speed, 20F, Time.deltaTime/speed);
		
		int newGridY = -(int)Mathf.Round(tc.position.y/1.92F);
		
		for (int r=gridY; r<newGridY; r++)
		{
			if (tc.position.x < 0F)
			{
				// Only a level left of centre scores, one point per four rows. Starting at 3 makes
				// the first row score.
				scoreCount ++;
				if (scoreCount == 4)
				{
					Game.instance.score ++;
					scoreCount = 0;
				}
			}
			
			nextBlock --;
			if (nextBlock < 0)
			{
				block = blockSpawner.Spawn<Block>();
				block.tc.parent = tc;
				block.tc.localPosition = new Vector3(Random.Range(0, 2)==0?-1.92F:1.92F, r*1.92F+18F, 0);
				block.length = Random.Range(2, 10);
				block.tc.localScale = new Vector3(19.2F*2F, block.length*19.2F, 1);
				
				block.c.color1 = tc.position.x > 0;
				
				// Example: nextBlock -1, length 4 and an extra 7 give 10, leaving a gap after the
				// block.
				nextBlock += block.length;
				nextBlock += Random.Range(5, 10);
			}
		}
		
		gridY = newGridY;
	}	
}
