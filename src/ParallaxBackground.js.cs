/*
 * Serializable settings for one parallax layer: its object, an axis and a delta.
 */
using UnityEngine;
using System;

[Serializable]
public class ParallaxBackgroundItem {
	public enum axises {X, Y, Z};
	public float delta;
	public GameObject gameObject;
	public axises axis;
}
