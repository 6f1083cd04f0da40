/*
 * Sets local mode in GameConstants, then loads Gameplay through UILoading.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_StartLocalGame : MonoBehaviour 
{
	public Button b;
	
	public void Action()
	{
		GameConstants.Instance.Local_Mode = true;
		UILoading.Instance.LoadLevelGeneric("Gameplay");
	}
}
