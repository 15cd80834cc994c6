using UnityEngine;

/// <summary>
/// Pushes the item away from the Recycler, behind the players, with its Rigidbody.
/// </summary>
public class Explode : MonoBehaviour {

	public float force = 3;

	public void Play () {
		Vector3 away = transform.position - GameObject.Find("Recycler").transform.position;
		GetComponent<Rigidbody>().velocity = away * force;
	}
}
