/*
 * Keeps named pools of GameObjects, each a list whose first entry is both the object handed out
 * and the template that new copies are cloned from. CreatePool and AddToPool start or extend a
 * pool, Duplicate clones the head, and DestroyFirstAndGetNext consumes the head so the next entry
 * becomes current. The static instance is set in Awake, so callers must run after it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class PoolManager : MonoBehaviour {

	public static PoolManager instance;


	/// <summary>
	/// Pool name to List&lt;PoolManagerObject&gt;; a missing name reads as null, which HasPool and
	/// the create methods rely on.
	/// </summary>
	Hashtable objects;
	
	List<GameObject> list = new List<GameObject>();
	
	
	void Awake () 
	{
		instance = this;
		objects = new Hashtable();
	}

	
	void Start () {
	
	}
	
	void Update () {
	
	}

	public bool HasPool(string name)
	{
		if(objects[name] == null)
			return false;

		return true;
	}


	/// <summary>
	/// Instantiates one copy of the prefab off screen, then adds numOfBackups more, so a value of 1
	/// gives two objects and 3 gives four.
	/// </summary>
	public void CreatePool(string name, GameObject gameObject, int numOfBackups, bool uniqueId)
	{
		List<PoolManagerObject> list;

		// An existing name keeps its list, so a second CreatePool appends copies rather than
		// replacing the pool.
		if(objects[name] == null)
		{
			list = new List<PoolManagerObject>();
			objects.Add(name, list);
		}
		else
		{
			list = objects[name] as List<PoolManagerObject>;
		}


		GameObject g = Instantiate(gameObject, new Vector3(1000, 1000, -10000), new Quaternion(0,0,0,0)) as GameObject;

		// The suffix is a random number from 1 to 9999, since the integer Range excludes its
		// maximum.
		if(uniqueId == true)
			g.name = g.name + "_" + Random.Range(1, 10000);


		list.Add(new PoolManagerObject(g, false));

		if(numOfBackups > 0)
		{
			for (int j = 0; j < numOfBackups; j++) 
			{
				// Backups clone list[0], which is the new copy only when the pool was empty;
				// otherwise they copy the existing head.
				Duplicate(name);
			}	
		}
	}

	public void AddToPool(string name, GameObject gameObject, bool inUse)
	{
		AddToPool(name, gameObject, inUse, 0);
	}

	public void AddToPool(string name, GameObject gameObject, bool inUse, int numOfBackups)
	{
		List<PoolManagerObject> list;
		
		if(objects[name] == null)
		{
			list = new List<PoolManagerObject>();
			objects.Add(name, list);
		}
		else
		{
			list = objects[name] as List<PoolManagerObject>;
		}
		

		list.Add(new PoolManagerObject(gameObject, inUse));

		if(numOfBackups > 0)
		{
			for (int j = 0; j < numOfBackups; j++) 
			{
				Duplicate(name);
			}	
		}

		PrintPool(name);
	}

	public void Duplicate(string name)
	{
		Duplicate(name, false);
	}

	public void Duplicate(string name, bool inUse)
	{
		Duplicate(name, inUse, false);
	}

	public void Duplicate(string name, bool inUse, bool uniqueId)
	{

		// The pool must already exist; an existing but empty pool adds nothing.
		List<PoolManagerObject> list = objects[name] as List<PoolManagerObject>;
		
		if(list.Count > 0)
		{
			
			GameObject g = Instantiate(list[0].gameObject, new Vector3(1000, 1000, -10000), new Quaternion(0,0,0,0)) as GameObject;

			if(uniqueId == true)
				g.name = g.name + "_" + Random.Range(1, 10000);

			list.Add(new PoolManagerObject(g, inUse));
		}

	}

	public GameObject GetFirst(string name)
	{
		
		return GetAtIndex(name, 0, false);
	}

	public GameObject GetAtIndex(string name, int index, bool returnFirstIfNotfound)
	{
		
		List<PoolManagerObject> list = objects[name] as List<PoolManagerObject>;
		
		if(list.Count > 0)
		{
			if(index < list.Count)
				return list[index].gameObject;
			else
				if(returnFirstIfNotfound == true)
					return list[0].gameObject;
		}
		
		return null;
	}


	public void PullAndGetNext(string name)
	{
		
	}

	public GameObject DestroyFirstAndGetNext(string name)
	{
		return DestroyFirstAndGetNext(name, 0, "", Vector3.zero);
	}

	public GameObject DestroyFirstAndGetNext(string name, int numOfBackups)
	{
		return DestroyFirstAndGetNext(name, numOfBackups, "", Vector3.zero);
	}

	/// <summary>
	/// Example: a pool of three with numOfBackups 1 destroys the head, leaving two, renames the new
	/// head if a name is given, clones it back up to three and returns it; a pool of one ends
	/// empty, so Duplicate adds nothing and null is returned.
	/// </summary>
	public GameObject DestroyFirstAndGetNext(string name, int numOfBackups, string newGameObjectName, Vector3 position)
	{
		
		List<PoolManagerObject> list = objects[name] as List<PoolManagerObject>;
		
		if(list.Count > 0)
		{
			Destroy(list[0].gameObject);
			list.RemoveAt(0);

			if(newGameObjectName != "" && list.Count > 0)
				list[0].gameObject.name = newGameObjectName;
			
			PrintPool(name);

			if(numOfBackups > 0)
			{
				for (int j = 0; j < numOfBackups; j++) 
				{
					Duplicate(name);
				}	
			}

			if(list.Count > 0)
				return list[0].gameObject;
		}
		
		return null;
	}

	
	public void PrintPool(string name)
	{
		
		List<PoolManagerObject> list = objects[name] as List<PoolManagerObject>;
		
		foreach (PoolManagerObject pom in list) 
		{
		}
	}

}
