/*
 * Persistent Back button for previews. It records the scene that was active when it woke. In any
 * other scene it draws a green button at the top right that reloads that first scene.
 */
using UnityEngine;

public class WP8NativePreviewBackButton : WPNFeaturePreview {

	string initalSceneName = "scene";
	

	
	/// <summary>
	/// Creates a new GO and adds backbutton.
	/// Dont add to an existing GameObject!
	/// </summary>
	/// <returns>The level.</returns>
	public static WP8NativePreviewBackButton Create(){
		GameObject go = new GameObject ("BackButton");
		return go.AddComponent <WP8NativePreviewBackButton>();
	}


	void Awake(){
		DontDestroyOnLoad (this.gameObject);
		initalSceneName = Application.loadedLevelName;
	}
	
	
	void OnGUI(){

		float size = 120;
		// With size 120, the button sits at x = width − 144 and y = 24 and measures 120 by 48.
		float px = Screen.width - size *1.2f;

		float py = size *0.2f;
		
		if (Application.loadedLevelName.Equals(initalSceneName) == false) {
			
			Color col = GUI.color;
			
			GUI.color = Color.green;
			
			if (GUI.Button (new Rect (px, py, size, size*0.4f), "Back")) {
				Application.LoadLevel (initalSceneName);
			}
			
			
			// Restores the previous GUI color so other OnGUI drawing is not tinted green.
			GUI.color = col;
		}
		

	}
	
}
