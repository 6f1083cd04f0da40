/*
 * Ready panel whose show methods first choose which "give to player" object is visible; the plain
 * ShowScreenInstantly override hides both before showing.
 */
using UnityEngine;

public class UIPanelReady : UIPanel {
	public GameObject m_GiveToP1;
	public GameObject m_GiveToP2;

	public override void ShowScreenInstantly(){
		m_GiveToP1.SetActive(false);
		m_GiveToP2.SetActive(false);
		base.ShowScreenInstantly ();
	}
	
	public void ShowScreenInstantlyForP1(){
		m_GiveToP1.SetActive(true);
		m_GiveToP2.SetActive(false);
		base.ShowScreenInstantly ();
	}

	public void ShowScreenInstantlyForP2(){
		m_GiveToP1.SetActive(false);
		m_GiveToP2.SetActive(true);
		base.ShowScreenInstantly ();
	}

	public void ShowScreenForP2(){
		m_GiveToP1.SetActive(false);
		m_GiveToP2.SetActive(true);
		base.ShowScreen ();
	}
}
