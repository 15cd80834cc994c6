/*
 * Pairs one pooled GameObject with a flag saying whether it is taken.
 */
using UnityEngine;

public class PoolManagerObject
{
	public GameObject gameObject;
	public bool inUse;

	public PoolManagerObject(GameObject gameObject, bool inUse)
	{
		this.gameObject = gameObject;
		this.inUse = inUse;
	}
}
