using UnityEngine;

public class DEBUG_Shortcuts : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is also the Android back key, so this returns to Menu.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			UILoading.Instance.LoadLevelGeneric("Menu");
		}
	}
}
