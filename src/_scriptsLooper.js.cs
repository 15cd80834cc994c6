/*
 * Finds an AudioSource for each entry by object name, starts each after its startDelay, then every
 * frame restarts any source that has stopped after that entry's delayTime. Each named object must
 * exist and be active when Start runs.
 */
using UnityEngine;

public class AudioLooper : MonoBehaviour {
    [System.Serializable]
    public class audioLoop {
        public string audioName;
        public float startDelay;
        public float delayTime;

        [HideInInspector]
        public AudioSource audioSource;
    }

    public audioLoop[] audios;

	// Use this for initialization
	void Start () {
	    for (int i = 0; i < audios.Length; i++)
        {
            audios[i].audioSource = GameObject.Find(audios[i].audioName).GetComponent<AudioSource>();
            audios[i].audioSource.PlayDelayed(audios[i].startDelay);
        }
	}
	
	// Update is called once per frame
	void Update () {
	    for (int i = 0; i < audios.Length; i++)
        {
            // A source set to loop never stops, so it is never restarted here; the gap between
            // plays comes only from delayTime.
            if (!audios[i].audioSource.isPlaying)
            {
                audios[i].audioSource.PlayDelayed(audios[i].delayTime);
            }
        }
	}
}
