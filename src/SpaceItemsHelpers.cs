/*
 * Inspector settings read by SpaceItemsCreator: per-axis placement rules and which prefabs to
 * load.
 */
using UnityEngine;

	[System.Serializable]
	public class SpaceAxis
	{
		public float rangeStart;
		public Range range;
		public int gap = 0;
		public bool isStaticRange = true;		
	}
	
	[System.Serializable]
	public class SpacePrefabs
	{
		public int numberOfPrefabs;
		public string prefix;
		public string[] prefabsNames; 
	}
