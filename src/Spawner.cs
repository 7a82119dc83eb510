/*
 * Object pool. Setup makes amount clones once. Spawn takes the last retired clone, or instantiates
 * one when the list is empty, and Retire returns an object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spawner : BaseClass
{
	public Spawnable original;
	public bool initialized;
	public int amount = 50;
	
	public List<Spawnable> list = new List<Spawnable>();
	
	void Awake ()
	{
		Setup();
	}
	
	public void Setup ()
	{
		if (original == null || initialized) return;
		
		// This is set before cloning, so every clone copies this spawner reference.
		original.spawner = this;
		original.gc.SetActive(false);
		original.tc.parent = tc;
		
		for (int i=0; i<amount; i++)
		{
			Spawnable temp = (Spawnable)Object.Instantiate(original);
			temp.Retire();
			list.Add(temp);
		}
		
		initialized = true;
	}
	
	public Spawnable Spawn ()
	{
		return Spawn<Spawnable>();
	}
	
	public T Spawn <T> () where T : Spawnable
	{
		T temp;
		int index = list.Count;
		
		if (index > 0)
		{
			// The cast fails at runtime if the pooled object is not a T.
			temp = (T)list[index-1];
			list.RemoveAt(index-1);
		}
		else
		{
			Debug.LogWarning("INSTANTIATING "+original.name);
			temp = (T)Object.Instantiate(original);
		}
		
		temp.Init();
		
		return temp;
	}
	
	public void Retire (Spawnable o)
	{
		o.Retire();
		list.Add(o);
	}
}
