/*
 * Pops the score label: it scales to 1.5 over half of AnimDuration, swaps in SymbolManager's
 * CurrentTotalScore at the peak, then scales back to 1; with 0.5, each half takes 0.25 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentTotalScoreWidget : MonoBehaviour 
{
	public static CurrentTotalScoreWidget Instance;

	public float AnimDuration = 0.5f;


	Text m_Text;

	void Awake()
	{
		Instance = this;
		m_Text = GetComponent<Text>();
	}

	void Start()
	{
		DisplayCurrentTotal();
	}

	void Update()
	{
		
	}

	public void DisplayCurrentTotal()
	{
		LeanTween.scale(gameObject, new Vector3(1.5f, 1.5f, 1f), AnimDuration/2).setOnComplete(animPart2);
	}

	void animPart2()
	{
		m_Text.text = SymbolManager.Instance.CurrentTotalScore.ToString();
		LeanTween.scale(gameObject, new Vector3(1f, 1f, 1f), AnimDuration/2);
	}
}
