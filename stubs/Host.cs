// The host side of the Unity stand-in: what the engine does around the game's scripts. It resets the
// engine for a launch, runs frames (pending Awake/OnEnable, Start once, Update, coroutines, tweens,
// triggers, moving bodies, destroys) and hands on one frame of input.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
	public class Host
	{
		internal static bool running;
		HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>A new launch: an empty scene, fresh time, PlayerPrefs read again from dataDir.</summary>
		public Host(string dataDir, int width = 1280, int height = 720)
		{
			running = false;
			GameObject.scene.Clear();
			Object.destroyed.Clear();
			Resources.assets.Clear();
			iTween.tweens.Clear();
			PlayerPrefs.Unload();
			Application.persistentDataPath = System.IO.Directory.CreateDirectory(dataDir).FullName;
			Application.targetFrameRate = -1;
			Application.quit = false;
			Screen.width = width;
			Screen.height = height;
			Time.timeScale = 1;
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
			AudioListener.pause = false;
			RenderTexture.active = null;
		}

		public bool quit { get { return Application.quit; } }

		public float step { get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60; } }

		IEnumerable<MonoBehaviour> Behaviours()
		{
			return GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
		}

		public void Frame()
		{
			running = true;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += step;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken))
				GameObject.Wake(b);
			foreach (MonoBehaviour b in Behaviours().Where(b => b.awoken && !b.started && b.enabled))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.enabled))
				b.Call("Update");
			foreach (MonoBehaviour b in Behaviours())
				b.StepCoroutines();
			iTween.UpdateAll(step);
			// Triggers run after Update and coroutines in the same frame, whereas Unity calls
			// OnTriggerEnter in its physics step before Update.
			Collider[] colliders = Object.FindObjectsOfType<Collider>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					(Collider, Collider) pair = (colliders[i], colliders[j]);
					// Any two overlapping colliders fire OnTriggerEnter on both, without the
					// Rigidbody and trigger flag Unity needs. Parting raises no OnTriggerExit.
					if (!colliders[i].Overlaps(colliders[j]))
						touching.Remove(pair);
					else if (touching.Add(pair))
					{
						Trigger(colliders[i], colliders[j]);
						Trigger(colliders[j], colliders[i]);
					}
				}
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(r => !r.isKinematic))
				body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
			foreach (GameObject obj in Object.destroyed.OfType<GameObject>().ToArray())
				Remove(obj.transform);
			Object.destroyed.Clear();
			Input.key = KeyCode.None;
			Input.mouseDown = false;
		}

		static void Trigger(Collider collider, Collider other)
		{
			if (collider.gameObject.activeInHierarchy)
				foreach (MonoBehaviour b in collider.gameObject.components.OfType<MonoBehaviour>().ToArray())
					b.Call("OnTriggerEnter", other);
		}

		static void Remove(Transform t)
		{
			t.SetParent(null);
			GameObject.scene.Remove(t.gameObject);
			foreach (Transform child in t.children.ToArray())
				Remove(child);
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count && !quit; i++)
				Frame();
		}

		public void Seconds(float seconds)
		{
			Frames((int)System.Math.Round(seconds / step));
		}

		public void Tap(float x)
		{
			Input.mouseDown = true;
			Input.mousePosition = new Vector3(x, Screen.height / 2, 0);
			Frame();
		}

		public void Key(KeyCode key)
		{
			Input.key = key;
			Frame();
		}

		/// <summary>Clicks the active button of that name, unless a canvas group above it takes no input.</summary>
		public bool Click(string name)
		{
			foreach (Button button in Object.FindObjectsOfType<Button>().Where(b => b.gameObject.name == name))
			{
				bool interactable = true;
				for (Transform t = button.transform; t != null; t = t.parent)
					if (t.GetComponent<CanvasGroup>() != null && !t.GetComponent<CanvasGroup>().interactable)
						interactable = false;
				if (interactable)
				{
					button.onClick.Invoke();
					return true;
				}
			}
			return false;
		}

		public void End()
		{
			PlayerPrefs.Save();
		}
	}
}
