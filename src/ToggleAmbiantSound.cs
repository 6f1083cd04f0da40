/*
 * Toggle that stores and starts from the UserConfig.AmbiantSound setting.
 */
using UnityEngine;

public class ToggleAmbiantSound : ToggleButton {

	protected override  void Action (bool isOn)
	{
		UserConfig.SetAmbiantSound (isOn);
	}
	
	protected override bool GetStartingValue (){
		return UserConfig.AmbiantSound;
	}
	
}
