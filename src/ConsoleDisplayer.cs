/*
 * Keeps the latest instance's Text component so ShowText can overwrite it from anywhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsoleDisplayer : MonoBehaviour
{
	public static ConsoleDisplayer Instance;

	Text m_Text;

	void Awake()
	{
		Instance = this;
		m_Text = GetComponent<Text>();
	}

	public void ShowText(string t)
	{
		m_Text.text = t;
	}
}
