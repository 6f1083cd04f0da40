/*
 * Swipe-to-choose control: each frame it drags TargetGameObject by the first touch's or held
 * mouse's offset from where the press began. On release it sends the card right to validate, left
 * to refuse, or back to rest. Validating and refusing log an analytics event, play a whoosh, and
 * call into SymbolManager after a 0.25 second tween. Buttons reach the same path through the bool
 * overloads, and SetCurrentTarget swaps which card is dragged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoiceDragDropManager : MonoBehaviour
{
	public bool Active = true;

	public static ChoiceDragDropManager Instance;
	
	#region STATIC TRANSFORMS
	public Text LEFT_INDICATOR;
	public Text RIGHT_INDICATOR;
	#endregion
	
	#region DRAGGABLE TRANSFORMS
	public GameObject TargetGameObject;
	
	Vector3 m_InitialTargetPosition;
	Vector3 m_FingerTargetOffset;
	
	GameObject m_SelfGameObject;
	#endregion
	
	#region SETTINGS
	public float DistanceForValidation = 1f;
	public float DragMultiplier = 1f;
	#endregion
	
	#region INITIALS
	bool touching;
	Vector2 dragBeginPosition;
	Vector2 currentDragPosition;
	Vector2 offset;
	#endregion
	
	void Awake()
	{
		Instance = this;

		m_SelfGameObject = gameObject;
		// TargetGameObject must be assigned before Awake, because its current local position
		// becomes the rest point.
		m_InitialTargetPosition = TargetGameObject.transform.localPosition;

		// This overrides the inspector value: a 1080-pixel-wide screen gives a threshold of 135.
		DistanceForValidation = (Screen.width/8f);
		DragMultiplier = Screen.width; 
	}

	void Update()
	{
		DragDropControls();
	}

	void DragDropControls()
	{
		// Touch wins over mouse, and Active false is handled exactly like a release.
		if(Input.touchCount > 0 && Active)
		{
			currentDragPosition = Input.touches[0].position;
		}
		else if(Input.GetMouseButton(0) && Active)
		{
			currentDragPosition = Input.mousePosition;
		}
		else
		{
			if(touching)
			{
				touching = false;
				DragEndAction();
			}
			else
			{
				// In the idle branch, any card whose local x is not 0 and has no running tween is
				// eased back. This also brings a swiped card back once its exit tween ends, if it
				// is still the target.
				if(TargetGameObject.transform.localPosition.x != 0 && !LeanTween.isTweening(TargetGameObject))
				{
					LeanTween.moveLocal(TargetGameObject, m_InitialTargetPosition, 0.25f);
				}
			}
			return;
		}
		
		if(touching)
		{
			// Screen-pixel offsets are added unchanged to the local position, one pixel per unit.
			offset = currentDragPosition - dragBeginPosition;
			TargetGameObject.transform.localPosition = m_InitialTargetPosition + new Vector3(offset.x, offset.y, 0);
		}
		else
		{
			// The first pressed frame only records the start point; movement begins on the next
			// frame.
			touching = true;
			dragBeginPosition = currentDragPosition;
		}

	}

	// WHAT HAPPENS WHEN THE USER LETS GO
	void DragEndAction()
	{
		// With a 135 threshold, x 200 validates, x -200 refuses and x 80 eases back.
		if(Mathf.Abs(TargetGameObject.transform.localPosition.x) > DistanceForValidation)
		{
			if(TargetGameObject.transform.localPosition.x > 0)
			{
				ValidateCurrentChoiceWithAnimation();
			}
			else
			{
				RefuseCurrentChoiceWithAnimation();
			}
		}
		else
		{
			LeanTween.moveLocal(TargetGameObject, m_InitialTargetPosition, 0.25f);
		}
		
	}
	
	public void UpdateIndicators()
	{
		Color l = LEFT_INDICATOR.color;
		Color r = RIGHT_INDICATOR.color;
		
		float la;
		float ra;
		// Mathf.Lerp clamps t to 0..1, so each label fades in on its own side and is opaque at
		// twice the threshold; with 135, x -135 gives left alpha 0.5 and right alpha 0.
		float x = TargetGameObject.transform.localPosition.x;
		// LEFT
		la = Mathf.Lerp(0, 1, -x/DistanceForValidation/2);
		
		// RIGHT
		ra = Mathf.Lerp(0, 1, x/DistanceForValidation/2);
		
		l.a = la;
		LEFT_INDICATOR.color = l;
		
		r.a = ra;
		RIGHT_INDICATOR.color = r;
	}
	
	public void SetCurrentTarget(GameObject go)
	{
		if(TargetGameObject != null)
		{
			// The previous card is put back at its rest point before the switch.
			TargetGameObject.transform.localPosition = m_InitialTargetPosition;
		}
		TargetGameObject = go;
		m_InitialTargetPosition = go.transform.localPosition;
	}
	
	void ValidateCurrentChoiceWithAnimation()
	{
		ValidateCurrentChoiceWithAnimation(false);
	}

	public void ValidateCurrentChoiceWithAnimation(bool byButton)
	{
		touching = false;
		if(byButton)
		{
			GoogleAnalytics.Client.SendEventHit("Gameplay", "Validate Choice", "Button", 1, false);
		}
		else
		{
			GoogleAnalytics.Client.SendEventHit("Gameplay", "Validate Choice", "Swipe", 1, false);
		}
		// The completion callback is bound to the SymbolManager instance current at this call, and
		// the sound starts at once rather than when the tween ends.
		LeanTween.moveLocal(TargetGameObject, m_InitialTargetPosition + new Vector3(600f, 0, 0), 0.25f).setOnComplete(SymbolManager.Instance.ValidateCurrentChoice);
		SoundManager.Instance.Play(SymbolManager.Instance.m_WooshSound2);
	}
	
	void RefuseCurrentChoiceWithAnimation()
	{
		RefuseCurrentChoiceWithAnimation(false);
	}

	public void RefuseCurrentChoiceWithAnimation(bool byButton)
	{
		touching = false;
		if(byButton)
		{
			GoogleAnalytics.Client.SendEventHit("Gameplay", "Refuse Choice", "Button", 1, false);
		}
		else
		{
			GoogleAnalytics.Client.SendEventHit("Gameplay", "Refuse Choice", "Swipe", 1, false);
		}
		LeanTween.moveLocal(TargetGameObject, m_InitialTargetPosition + new Vector3(-600f, 0, 0), 0.25f).setOnComplete(SymbolManager.Instance.RefuseCurrentChoice);
		SoundManager.Instance.Play(SymbolManager.Instance.m_WooshSound);
	}
}
