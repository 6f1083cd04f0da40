using UnityEngine;

/// <summary>
/// Toggle for UserConfig.Vibration; switching it on vibrates the device once as confirmation.
/// </summary>
public class ToggleVibration : ToggleButton {
	
	protected override  void Action (bool isOn)
	{
		UserConfig.SetVibration (isOn);
		if (isOn) {
			Handheld.Vibrate ();
		}
	}
	
	protected override bool GetStartingValue (){
		return UserConfig.Vibration;
	}
	
}
