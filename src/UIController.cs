/*
 * Base controller for a screen made of UIPanels. HideUI fades every panel out and switches the
 * GameObject off after FadeDuration through Invoke. ShowUI cancels any pending switch-off, fades
 * panels in, reactivates the object and shows panel 0 at once. The panel methods log and ignore
 * indices at or above AllPanels.Count.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIController : MonoBehaviour {
	private const float FadeDuration = 1f;

	public List<UIPanel> AllPanels = new List<UIPanel>();

	public AudioClip m_ClickSound;
	public AudioClip m_SlideSound;

	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public virtual void HideUI(){
		foreach(UIPanel p in AllPanels){
			p.FadeOut(FadeDuration);
		}
		// Cancelling first restarts the delay, so repeated HideUI calls produce only one pending
		// disable.
		CancelInvoke("DisableGameObject");
		Invoke ("DisableGameObject", FadeDuration);
	}

	private void DisableGameObject(){
		gameObject.SetActive(false);
	}

	public virtual void ShowUI(){
		// Without this, a HideUI issued less than FadeDuration earlier would still switch the
		// freshly shown UI off.
		CancelInvoke("DisableGameObject");
		foreach(UIPanel p in AllPanels){
			p.FadeIn(FadeDuration);
		}
		EnableGameObject();
		ShowPanelInstantly(0);
	}

	private void EnableGameObject(){
		gameObject.SetActive(true);
	}

	public virtual void HideAllPanels(){
		foreach(UIPanel p in AllPanels){
			p.HideScreen();
		}
	}

	/// <summary>
	/// Hides every panel before showing the requested one, so only one is left visible;
	/// ShowPanelOverlap skips the hiding step and stacks the panel on top.
	/// </summary>
	public virtual void ShowPanel(int index){
		if(index >= AllPanels.Count){
			Debug.LogError("[UIController] Not enough panel on this UI, tried to show panel " + index + " but we only have " + AllPanels.Count);
			return;
		}
		HideAllPanels();
		AllPanels[index].ShowScreen();
	}
	
	public virtual void ShowPanelInstantly(int index){
		if(index >= AllPanels.Count){
			Debug.LogError("[UIController] Not enough panel on this UI, tried to show panel " + index + " but we only have " + AllPanels.Count);
			return;
		}
		HideAllPanels();
		AllPanels[index].ShowScreenInstantly();
		SoundManager.Instance.Play(m_ClickSound);
	}
	
	public virtual void ShowPanelOverlap(int index){
		if(index >= AllPanels.Count){
			Debug.LogError("[UIController] Not enough panel on this UI, tried to show panel " + index + " but we only have " + AllPanels.Count);
			return;
		}
		AllPanels[index].ShowScreen();
		SoundManager.Instance.Play(m_SlideSound);
	}

	public virtual void HidePanelOverlap(int index){
		if(index >= AllPanels.Count){
			Debug.LogError("[UIController] Not enough panel on this UI, tried to show panel " + index + " but we only have " + AllPanels.Count);
			return;
		}
		// The true argument is passed through to the panel's own HideScreen.
		AllPanels[index].HideScreen(true);
	}
}
