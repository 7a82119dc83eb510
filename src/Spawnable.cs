/*
 * Init shows and detaches a pooled object, and Retire hides it under its spawner.
 */
using UnityEngine;

public class Spawnable : BaseClass
{
	public Spawner spawner;

	public virtual void Init ()
	{
		gc.SetActive(true);
		tc.parent = null;
	}
	
	public virtual void Retire ()
	{
		gc.SetActive(false);
		tc.parent = spawner.tc;
	}
}
