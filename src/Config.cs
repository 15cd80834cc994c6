/*
 * Shares the Inspector-set app name and version through a static instance.
 */
using UnityEngine;

public class Config : MonoBehaviour {
	public static Config instance;

	public string APP_NAME;
	public string BUNDLE_VERSION;

	void Awake(){
		// Null until Awake runs.
		instance = this;
	}

	void Update(){}
}
