/*
 * Marks its game object and this component to persist across scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

	void Awake () {
		GameObject.DontDestroyOnLoad (gameObject);
		GameObject.DontDestroyOnLoad (this);
	}
	
}
