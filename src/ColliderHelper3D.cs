using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Says what a touch with an object of a given name or tag does to this item; events is its own, so
/// each item reports to whoever placed it.
/// </summary>
public class ColliderHelper3D : MonoBehaviour {

	public ColiiderParams[] colliderParams;

	public Events events = new Events();

	private List<string> touchedOnce = new List<string>();

	void OnTriggerEnter (Collider other) {
		foreach (ColiiderParams p in colliderParams)
		{
			if (p.gameObjectName != other.gameObject.name && p.tag != other.gameObject.tag)
				continue;

			// A collide-once name or tag allows one touch until Reset.
			string once = p.collideOnceWithName == other.gameObject.name ? p.collideOnceWithName
				: p.collideOnceWithTag == other.gameObject.tag ? p.collideOnceWithTag : null;
			if (once != null) {
				if (touchedOnce.Contains(once))
					continue;
				touchedOnce.Add(once);
			}

			if (p.TriggerEvent)
				events.Raise(new ColliderEvent { obj = gameObject });

			if (p.addToScore)
				Score.AddPoint();

			if (!string.IsNullOrEmpty(p.audioName))
				Global.GetAudio(p.audioName).Play();

			if (!string.IsNullOrEmpty(p.CallToMethod))
				Global.scripts.SendMessage(p.CallToMethod, new GameObject[] { other.gameObject, gameObject });

			if (p.hideOnCollide)
				gameObject.SetActive(false);

			if (!string.IsNullOrEmpty(p.animationName))
				GetComponent<AnimationHandler>().RunAnimation(p.animationName);
		}
	}

	/// <summary>
	/// Makes the item whole again: shown, kinematic, still, with its touches cleared.
	/// </summary>
	public void Reset () {
		gameObject.SetActive(true);
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		touchedOnce.Clear();
	}
}
