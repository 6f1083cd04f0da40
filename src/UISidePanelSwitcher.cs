using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Container for side panels; Instance is the last one to wake. A panel is moved in front by
/// reparenting it here and making it the last sibling.
/// </summary>
public class UISidePanelSwitcher : MonoBehaviour {

	public static UISidePanelSwitcher Instance;
	
	public List<Transform> SidePanels = new List<Transform>();

	void Awake(){
		Instance = this;
	}

	public void MoveSidePanelInFront(Transform t){
		t.SetParent (this.transform);
		t.SetAsLastSibling ();
	}
}
