/*
 * Drives the game's lifecycle through the static States value and Time.timeScale, and announces
 * each change by raising one of the nested GameEvent subclasses through Events.instance. Start and
 * game over can be put off by a coroutine; the flag isGameOverCoroutineRunning stops a second
 * delayed game over from being queued. In start, resume and restart, the "Before" event is raised
 * while the old state and time scale still hold, and the plain event after both are set. Awake
 * must run before other scripts use GameState.instance.
 */
using UnityEngine;
using System.Collections;

public class GameState : MonoBehaviour {
	public static GameState instance = null;
	public enum States { Started, Paused, Running, GameOver };
	public enum StatesActions { Start, Pause, Restart, Resume };
	/// <summary>
	/// Static, so it is shared by all instances and outlives this component; its default is
	/// Started, the first enum value.
	/// </summary>
	public static GameState.States state;

	public class OnBeforeGameStartedDelay : GameEvent { }
	public class OnBeforeGameStarted : GameEvent { }
	public class OnGameStarted : GameEvent { }

	public class OnGamePaused : GameEvent { }

	public class OnBeforeGameResumed : GameEvent { }
	public class OnGameResumed : GameEvent { }

	public class OnBeforeGameOver : GameEvent { }
	public class OnGameOver : GameEvent { }

	public class OnBeforeGameRestarted : GameEvent { }
	public class OnGameRestarted : GameEvent { }

	private bool isGameOverCoroutineRunning;

	void Awake () {
        instance = this;

    }

	public void StartGame () {
		StartGame(0);
	}

	/// <summary>
	/// A delayTime of 0 starts at once; any other value waits in StartGameDelay.
	/// OnBeforeGameStartedDelay is raised in both cases, before the wait.
	/// </summary>
	public void StartGame (float delayTime) {
		if (state == States.Running)
			return;
		
		Events.instance.Raise(new OnBeforeGameStartedDelay());

		// Starting the coroutine by its string name passes delayTime as its single argument.
		if (delayTime != 0)
			StartCoroutine("StartGameDelay", delayTime); 
		else
			SetGameStart ();
	}

	IEnumerator StartGameDelay (float delayTime) {
		yield return new WaitForSeconds(delayTime);
		SetGameStart();
	}

	public void SetGameStart () {
		Events.instance.Raise(new OnBeforeGameStarted());
		Time.timeScale = 1;
		state = States.Running;
		Events.instance.Raise(new OnGameStarted());
	}

	public void PauseGame () {
		if (state == States.Paused || state == States.GameOver)
			return;

		// A time scale of 0 also holds back any WaitForSeconds in a pending StartGameDelay or
		// GameOverDelay, since they count scaled time.
		Time.timeScale = 0;
		state = States.Paused;
		Events.instance.Raise(new OnGamePaused());
    }

	public void ResumeGame () {
		if (state == States.Running)
			return;

		Events.instance.Raise(new OnBeforeGameResumed());
		Time.timeScale = 1;
		state = States.Running;
		Events.instance.Raise(new OnGameResumed());
	}

	IEnumerator GameOverDelay (float delayTime) {
		yield return new WaitForSeconds(delayTime);
		isGameOverCoroutineRunning = false;
		SetGameOver();
	}

	public void GameOver () {
		GameOver (0);
	}

	/// <summary>
	/// Repeated calls during a pending delay are dropped; GameOverDelay clears the flag just before
	/// SetGameOver runs.
	/// </summary>
	public void GameOver (float delayTime) {
		if (state == States.GameOver || isGameOverCoroutineRunning)
			return;


			if (delayTime != 0) {
				isGameOverCoroutineRunning = true;
				StartCoroutine ("GameOverDelay", delayTime); 
			} else
				SetGameOver ();

		}

		public void SetGameOver () {
			// Unlike start, the state is already GameOver when OnBeforeGameOver is raised.
			state = States.GameOver;
			Events.instance.Raise(new OnBeforeGameOver());
			Time.timeScale = 0;
			state = States.GameOver;
			Events.instance.Raise(new OnGameOver());
		}

		public void RestartGame () {
			if (state == States.Running)
				return;

			Events.instance.Raise(new OnBeforeGameRestarted());
			Time.timeScale = 1;
			state = States.Running;
			Events.instance.Raise(new OnGameRestarted());
		}
	}
