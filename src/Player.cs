using UnityEngine;

/// <summary>
/// One runner. A tap on the right half of the screen moves it to lane 1, on the left half to lane 0.
/// </summary>
public class Player : MonoBehaviour {

	/// <summary>
	/// Local x of lane 0 and lane 1.
	/// </summary>
	public float[] lanes;
	public int currentPos;
	public bool disableTween;
	/// <summary>
	/// Takes taps whatever the game state and the current menu.
	/// </summary>
	public bool invokeClickAnyway;

	public float moveTime = 0.15f;

	void Update () {
		if (!Input.GetMouseButtonDown(0))
			return;

		if (invokeClickAnyway || (GameState.state == GameState.States.Running && UIManager.instance.IsCanvasGroupInteractable()))
			SwitchPosition(Input.mousePosition.x);
	}

	public void SwitchPosition (float x) {
		currentPos = x > Screen.width / 2f ? 1 : 0;
		MovePlayer(true);
	}

	/// <summary>
	/// Moves to lanes[currentPos], tweened or at once; nothing moves while disableTween is set.
	/// </summary>
	public void MovePlayer (bool tween) {
		if (disableTween)
			return;

		if (tween)
			iTween.MoveTo(gameObject, iTween.Hash("x", lanes[currentPos], "islocal", true, "time", moveTime));
		else
			transform.localPosition = new Vector3(lanes[currentPos], transform.localPosition.y, transform.localPosition.z);
	}
}
