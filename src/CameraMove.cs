using UnityEngine;

/// <summary>
/// Moves its object forward along z; while increaseSpeed is set the speed grows by acceleration
/// every second.
/// </summary>
public class CameraMove : MonoBehaviour {

	public float speed = 6;
	public float acceleration = 0.1f;
	public bool increaseSpeed = true;

	private float currentSpeed;
	private bool isPlaying;

	void Awake () {
		currentSpeed = speed;
	}

	void Start () {
		Events.instance.AddListener<GameState.OnGameStarted>(OnGameStarted);
	}

	public void OnGameStarted (GameState.OnGameStarted e) {
		Play();
	}

	public void Play () {
		isPlaying = true;
	}

	/// <summary>
	/// With resetSpeed the next Play starts again from the start speed.
	/// </summary>
	public void Stop (bool resetSpeed) {
		isPlaying = false;
		if (resetSpeed)
			currentSpeed = speed;
	}

	public void Reset () {
		currentSpeed = speed;
	}

	void Update () {
		if (!isPlaying)
			return;

		if (increaseSpeed)
			currentSpeed += acceleration * Time.deltaTime;

		transform.position = transform.position + new Vector3(0, 0, currentSpeed * Time.deltaTime);
	}
}
