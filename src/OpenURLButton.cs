/*
 * Opens the configured Url with the platform's default handler when invoked.
 */
using UnityEngine;

public class OpenURLButton : MonoBehaviour {
	
	public string Url;

	public void OpenURL(){
		Application.OpenURL (Url);
	}
}
