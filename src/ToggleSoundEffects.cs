using UnityEngine;

/// <summary>
/// Toggle for UserConfig.SoundFX; switching it on plays ConfirmationSound through SoundManager so
/// the change is heard.
/// </summary>
public class ToggleSoundEffects : ToggleButton {

	public AudioClip ConfirmationSound;

	protected override  void Action (bool isOn)
	{
		UserConfig.SetSoundFX (isOn);
		if (isOn) {
			SoundManager.Instance.Play(ConfirmationSound);
		}
	}

	protected override bool GetStartingValue (){
		return UserConfig.SoundFX;
	}
	
}
