using UnityEngine;
using System;
using System.Collections;

namespace Zaltarex
{
	public static class CoroutineUtils
	{
		/// <summary>
		/// Waits in real time, so the action still runs while Time.timeScale is 0.
		/// </summary>
		public static IEnumerator DelayRealSeconds(MonoBehaviour behaviour, Action action, float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < end)
				yield return null;
			action();
		}
	}
}
