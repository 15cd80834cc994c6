/*
 * Plays the loss sequence after a dragged item hits another: it halts the camera, spawns an
 * explosion where the dragged item is, hands the hit item to physics, freezes both players' tweens
 * and hides the gameplay menu, then ends the game 1.5 seconds later unless a game-over event
 * arrives first.
 */
using UnityEngine;
using Zaltarex;
using System.Collections;
using System.Collections.Generic;

	
	public class Items : MonoBehaviour
	{
		
		
		// Use this for initialization
		void Start ()
		{
			
		}
		
		
	void onGameOver(GameObject[] objects)
	{
		GameObject draggingItem = objects[0];
		GameObject hittedItem = objects[1];

		GameObject.Find ("Pointer").GetComponent<CameraMove>().Stop(true);

		GameObject explode = Instantiate (Resources.Load("Prefabs/Boom"), Vector3.zero, Quaternion.identity) as GameObject;

		explode.tag = "boom";
		
		explode.transform.position = draggingItem.transform.position;
		
		hittedItem.GetComponent<Rigidbody> ().isKinematic = false;

		GameObject.Find ("Player").GetComponent<Player>().disableTween = true;
		GameObject.Find ("Player 2").GetComponent<Player>().disableTween = true;

		UIManager.instance.HideMenu(MenusHolder.Menu.GameplayMenu, false);

		hittedItem.GetComponent<Explode>().Play ();

		// Listening before the coroutine starts lets a game-over raised during the wait stop the
		// delayed GameState.GameOver call.
		Events.instance.AddListener<GameState.OnGameOver>(OnGameOverEvent);

		StartCoroutine ("GameOver");
	}

	private void OnGameOverEvent(GameState.OnGameOver e)
	{
		Events.instance.RemoveListener<GameState.OnGameOver>(OnGameOverEvent);
		
		StopCoroutine ("GameOver");
	}

	IEnumerator GameOver()
	{
		yield return new WaitForSeconds(1.5f);
		
		GameState.instance.GameOver();
	}
}
