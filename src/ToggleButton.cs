/*
 * Base toggle: a click flips IsOn, passes the new value to Action and redraws the icon tint and
 * label. Subclasses supply Action and the starting value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour {

	protected Image m_Icon;
	protected Text m_Text;

	public string TextON;
	public string TextOFF;
	
	public bool IsOn = true;

	void Awake(){
		// Takes the first Image and Text on this object or its children; DisplayState needs both.
		m_Icon = GetComponentInChildren<Image> ();
		m_Text = GetComponentInChildren<Text> ();
	}
	

	void Start () {
		// Start replaces the inspector IsOn value with the stored setting.
		IsOn = GetStartingValue ();
		DisplayState (IsOn);
	}
	

	void Update () {
	
	}


	protected void DisplayState(bool isOn){
		if (isOn) {
			// On is half-transparent white; off is grey.
			m_Icon.color = new Color(1, 1, 1, 0.5f);
			m_Text.text = TextON;
		}
		else
		{
			m_Icon.color = Color.grey;
			m_Text.text = TextOFF;
		}
	}



	public void OnClick(){
		IsOn = !IsOn;
		
		Action (IsOn);
		DisplayState (IsOn);
	}

	//Override
	protected virtual bool GetStartingValue(){
		Debug.LogWarning ("[ToggleButton] Make sure to override the Action function");
		
		return IsOn;
	}



	//Override
	protected virtual void Action(bool isOn){
		Debug.LogWarning ("[ToggleButton] Make sure to override the Action function");
	}
}
