/*
 * Records each given object's local position, world rotation angles and local scale in one shared
 * static dictionary keyed by the object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zaltarex
{
	public static class GameObjectExtension
	{
		public class InitData
		{
			public Vector3 localPosition;
			public Vector3 eulerAngles;
			public Vector3 localScale;
		}

		public static Dictionary<GameObject, InitData> initData = new Dictionary<GameObject, InitData>();

		/// <summary>
		/// Keeps each object's initial local position, rotation and scale.
		/// </summary>
		public static void StoreInitData(GameObject[] objects)
		{
			foreach (GameObject g in objects)
			{
				// Assigning through the indexer means that storing an object again replaces its
				// earlier record instead of throwing.
				initData[g] = new InitData {
					localPosition = g.transform.localPosition,
					eulerAngles = g.transform.eulerAngles,
					localScale = g.transform.localScale
				};
			}
		}
	}
}
