using UnityEngine;

/// <summary>
/// Raised on a ColliderHelper3D's own events; obj is the item that was touched.
/// </summary>
public class ColliderEvent : GameEvent
{
	public GameObject obj;
}
