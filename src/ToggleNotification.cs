using UnityEngine;

/// <summary>
/// Toggle that reads and writes UserConfig.Vibration, with no extra feedback when changed.
/// </summary>
public class ToggleNotification : ToggleButton {

	
	protected override  void Action (bool isOn)
	{
		UserConfig.SetVibration (isOn);
	}
	
	protected override bool GetStartingValue (){
		return UserConfig.Vibration;
	}
	
}
