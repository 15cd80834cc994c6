/*
 * Snaps an object to the middle of one screen edge at start, optionally stretching it along that
 * edge, and with fixToCamera keeps it on that edge as the main camera moves, using the screen size
 * measured once in Start.
 */
using UnityEngine;

public class ScreenAttach : MonoBehaviour {

	public enum positions
	{
		Left,
		Right,
		Top,
		Bottom
	}

	public positions attachTo;

	public float delta;

	public bool scaleToScreen;
	public bool fixToCamera;

	private Vector3 screenVector;
	private string position;
	private float width;
	private float height;

	void Start () {


		// The top-right corner in world units; doubling it gives the visible width and height only
		// when the camera is centred on the origin.
		screenVector = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, 0f));

		width = screenVector.x * 2f;
		height = screenVector.y * 2f;

		position = attachTo.ToString ();

		switch( position ) 
		{
		case "Left":
			// delta is added along the edge's axis in every case, so a positive value moves Left
			// and Bottom inward but Right and Top outward; for example width 10 and delta 0.5 put
			// a Left object at x -4.5.
			gameObject.transform.position = new Vector3 (-width / 2f + delta, 0, 0);
			break;
		case "Right":
			gameObject.transform.position = new Vector3 (width / 2f + delta, 0, 0);
			break;
		case "Bottom":
			gameObject.transform.position = new Vector3 (0, -height / 2f + delta, 0);
			break;
		case "Top":
			gameObject.transform.position = new Vector3 (0, height / 2f + delta, 0);
			break;
		default:
			break;
		}

		if (scaleToScreen) {
			if(position == "Left" || position == "Right")
				gameObject.transform.localScale = new Vector3(1, height, 0);
			else
				gameObject.transform.localScale = new Vector3(width, 1, 0);
		}
	}



	void Update () {

		if (fixToCamera) {
			
			switch( position ) 
			{
			case "Left":
				gameObject.transform.position = new Vector3 (-width / 2f + Camera.main.transform.position.x + delta, Camera.main.transform.position.y, 0);
				break;
			case "Right":
				gameObject.transform.position = new Vector3 (width / 2f + Camera.main.transform.position.x + delta, Camera.main.transform.position.y, 0);
				break;
			case "Bottom":
				gameObject.transform.position = new Vector3 (Camera.main.transform.position.x, -height / 2f + Camera.main.transform.position.y + delta, 0);
				break;
			case "Top":
				gameObject.transform.position = new Vector3 (Camera.main.transform.position.x, height / 2f + Camera.main.transform.position.y + delta, 0);
				break;
			default:
				break;
			}
		}

	}
}
