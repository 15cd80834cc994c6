/*
 * Spins the object about its local axes every frame, each enabled axis turning speed degrees per
 * second, with direction set reversing the sign. Rotation can start after a random delay of up to
 * delayRotationRandom seconds.
 */
using UnityEngine;
using System.Collections;

public class TweenLooper : MonoBehaviour {
	
	[System.Serializable] 
	public class axis
	{
		public bool allow;
		public bool direction;
		public float speed = 100;
	}
	
	[System.Serializable] 
	public class axises
	{
		public axis x;
		public axis y;
		public axis z;
	}

	public axises position;
	public axises rotation;
	
	public float delayRotationRandom = 0;
	
	private bool allowRotation;
	
		// Use this for initialization
	void Start () {

		if(delayRotationRandom != 0)
			StartCoroutine(Zaltarex.CoroutineUtils.DelayRealSeconds(this, () => StartRotation(), Random.Range(0, delayRotationRandom)));
		else
			allowRotation = true;
	}
	
	void StartRotation()
	{
		allowRotation = true;
	}
	
	IEnumerator StartTween(float time)
	{
		yield return new WaitForSeconds (time);
		iTween.MoveBy(gameObject, iTween.Hash("islocal", true, "space", Space.World, "y", 0.3f, "looptype", "pingPong", "easeType", "easeInOutQuad", "time", 0.5f));
	}
	
	
	float get (axis axis)
	{
		float val = 0;
		
		if(axis.allow)
		{
			// Scaling by frame time keeps the rate frame-independent; speed 100 at 50 frames per
			// second turns 2 degrees a frame.
			val = axis.speed * Time.deltaTime;
			if(axis.direction)
				val *= -1f;
		}
		
		return val;
	}
	
	void Update () {
		
		if(!allowRotation)
			return;
		
		float x = get (rotation.x);
		float y = get (rotation.y);
		float z = get (rotation.z);
		
		gameObject.transform.Rotate (x , y, z, Space.Self);
	}
}
