using UnityEngine;

public class Block : Spawnable
{
	public int length;
	public ColorChanger c;
	
	// Update is called once per frame
	void Update ()
	{
		// Retires once the block's y drops below -(18 + length*1.92); for example, length 5
		// retires below -27.6.
		if (tc.position.y < -(18f+(length*1.92F)))
			spawner.Retire(this);
	}
}
