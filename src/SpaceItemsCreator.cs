/*
 * Spawns numItems random prefabs from Resources and scatters them along three configurable axes,
 * then recycles each one to a fresh position when its ColliderHelper3D raises a ColliderEvent. The
 * xPos, yPos and zPos cursors are shared by all items, so a non-static axis places each item
 * relative to the one placed before it; Reset rewinds the cursors and re-places every item in
 * shuffled order.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaceItemsCreator : MonoBehaviour 
{

	public bool createOnAwake = false;
	public int numItems;

	public SpacePrefabs prefabs;

	public SpaceAxis x;
	public SpaceAxis y;
	public SpaceAxis z;

	public Range scaleRange;


	float xPos,yPos,zPos;

	private List<GameObject> list = new List<GameObject>();


	// Use this for initialization
	void Start () 
	{
		if(createOnAwake)
			Create ();	
	}

	public void Reset()
	{
		xPos = x.rangeStart;
		yPos = y.rangeStart;
		zPos = z.rangeStart;

		Global.instance.Shuffle(list);

		foreach (GameObject g in list) 
		{
			setNewPosition(g);
			g.GetComponent<ColliderHelper3D>().Reset ();
		}
	}

	public void Create () {


		xPos = x.rangeStart;
		yPos = y.rangeStart;
		zPos = z.rangeStart;

		if(prefabs.prefabsNames.Length > 0)
			prefabs.numberOfPrefabs = prefabs.prefabsNames.Length;


	
		int index = 1;

		for (int i = 0; i < numItems; i++)
		{
			// Integer Range excludes its maximum, so index runs 1 to numberOfPrefabs; with prefix
			// Rock and three prefabs the paths are Prefabs/Rock1 to Prefabs/Rock3.
			index = Random.Range (1, prefabs.numberOfPrefabs+1);

			string path;

			if(prefabs.prefabsNames.Length > 0)
				path = "Prefabs/"+prefabs.prefabsNames[index-1];
			else
				path = "Prefabs/"+prefabs.prefix+index;


			GameObject g = Instantiate (Resources.Load(path), Vector3.zero, Quaternion.identity) as GameObject;

			list.Add (g);

			if(g.GetComponent<ColliderHelper3D>() != null)
				g.GetComponent<ColliderHelper3D>().events.AddListener<ColliderEvent>(onItemCollider);

			setNewPosition(g);
		}
	}


	public void onItemCollider(ColliderEvent e)
	{
		setNewPosition (e.obj);
		e.obj.GetComponent<ColliderHelper3D> ().Reset ();
	}

	public void setNewPosition(GameObject obj)
	{
		xPos = getPos (xPos, x);
		yPos = getPos (yPos, y);
		zPos = getPos (zPos, z);
		
		// Both bounds at zero keep the prefab's own scale.
		float scale = (scaleRange.min == 0 && scaleRange.max == 0) ? 0 : Random.Range (scaleRange.min, scaleRange.max);
		
		obj.gameObject.transform.localPosition = new Vector3 (xPos, yPos, zPos);
		
		if(scale > 0)
			obj.gameObject.transform.localScale = new Vector3 (scale, scale, scale);
	}


	private float getPos(float lastPos, SpaceAxis axis)
	{
		float newPos;
		
		if(axis.gap > 0)
		{
			// gap is the number of evenly spaced slots: range 0 to 10 with gap 3 gives a step of 5
			// and positions 0, 5 or 10.
			float gap = (axis.range.max - axis.range.min)/(axis.gap-1);
			
			int rand = Random.Range(0, axis.gap);	
			newPos = axis.range.min + gap * rand;
		}
		else
		{
			if(axis.isStaticRange)
				newPos = Random.Range (axis.range.min, axis.range.max);
			else	
				newPos = lastPos + Random.Range (axis.range.min, axis.range.max);
		}
		
		return newPos;
	}

}
