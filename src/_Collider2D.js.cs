/*
 * Serializable data holders with no logic: a min/max pair, per-collider options for handling a
 * collision, and Spine animation settings, all filled in from the inspector.
 */
using System;
using PathologicalGames;
using UnityEngine;

[Serializable]
public class Range {
	public float min;
	public float max;

	/// <summary>
	/// Stores both bounds as given; nothing checks that min is at most max.
	/// </summary>
	public Range (float min, float max)
	{
		this.min = min;
		this.max = max;
	}
}

[Serializable]
public class ColiiderParams
{
    public string gameObjectName;
    public string tag;
    public bool TriggerEvent = true;
    public string collideOnceWithName;
    public string collideOnceWithTag;
    public bool storeParent;
    public bool removeStoredOnExit;
    public bool addToScore;
    public string audioName;
    public string CallToMethod;
    public bool hideOnCollide;
    public string animationName;
}

[Serializable]
public class SpineAnimationParams
{
    public string animation;
    public bool loop;
    public float timeScale;
}
