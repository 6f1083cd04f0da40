/*
 * Swings this object about Z to Angle degrees and back, eased, forever.
 */
using UnityEngine;

public class ArrowPanelLeanTween : MonoBehaviour
{
	public float Duration = 3;
	public float Angle = 10;

	void Start()
	{
		LeanTween.rotateZ(gameObject, Angle, Duration).setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);
	}
}
