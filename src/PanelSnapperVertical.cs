/*
 * Snaps a side panel dragged vertically to fully open or fully closed after release. It tweens the
 * panel's local y to OpenYPosition or ClosedYPosition with LeanTween. Any touch or held mouse
 * button cancels a running tween so the user's drag takes over. Snap is meant for the release
 * event and acts only when no input is held and no tween is running.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSnapperVertical : MonoBehaviour {
	 
	public float AnimOpenDuration 	= 0.5f;
	public float AnimCloseDuration 	= 0.5f;

	/// <summary>
	/// Local y targets for the tween, 400 above and -400 below by default.
	/// </summary>
	public float OpenYPosition = 400f;
	public float ClosedYPosition = -400f;
	
	float defaultY;
	RectTransform rect;
	
	float defaultOffsetMin;
	
	public ScrollRect m_ScrollRect;
	
	public bool open;
	
	public float Tolerance;
	
	// Use this for initialization
	void Start () {
		rect = GetComponent<RectTransform> ();
		defaultY = transform.position.y;
		defaultOffsetMin = rect.offsetMin.y;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount > 0 || Input.GetMouseButton(0)) {
			LeanTween.cancel(this.gameObject);
		}
	}

	public void MoveToFront(){
		// Does nothing when the scene has no switcher.
		if (UISidePanelSwitcher.Instance != null) {
			UISidePanelSwitcher.Instance.MoveSidePanelInFront (this.transform.parent);
		}
	}

	public void Snap(){
		
		if(Input.touchCount == 0 && Input.GetMouseButton(0) == false && LeanTween.isTweening(this.gameObject) == false){
			// Stops scroll inertia so it cannot fight the tween.
			m_ScrollRect.StopMovement ();
			if(open){
				// From open, a drag to 0.3 closes the panel; from closed, any position below 0.8,
				// for example 0.5, opens it.
				if(m_ScrollRect.verticalNormalizedPosition < 0.2f){
					SetOpen ();
					LeanTween.moveLocalY (gameObject, OpenYPosition, AnimOpenDuration).setEase(LeanTweenType.easeOutBack);
					
				}
				else{
					SetClose ();
					LeanTween.moveLocalY(gameObject, ClosedYPosition, AnimCloseDuration).setEase(LeanTweenType.easeOutBack);
				}
			}
			else
			{
				if(m_ScrollRect.verticalNormalizedPosition < 0.8f){
					SetOpen ();
					LeanTween.moveLocalY (gameObject, OpenYPosition, AnimOpenDuration).setEase(LeanTweenType.easeOutBack);
					
				}
				else{
					SetClose ();
					LeanTween.moveLocalY(gameObject, ClosedYPosition, AnimCloseDuration).setEase(LeanTweenType.easeOutBack);
				}
			}
		}
	}
	
	public void SetOpen(){
		open = true;
	}
	
	public void SetClose(){
		open = false;
	}
}
