/*
 * Shows a symbol by activating only the SymbolAnimal children whose series matches, then passing
 * them the code.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolDisplayer : MonoBehaviour {

    public List<SymbolAnimal> Animals = new List<SymbolAnimal>();

    void Awake()
    {
        // Appends to any entries set in the Inspector; by default GetComponentsInChildren finds
        // only active children.
        Animals.AddRange(transform.GetComponentsInChildren<SymbolAnimal>());
    }

	/// <summary>
	/// Displays the symbol for code.
	/// </summary>
	/// <param name="code">Code.</param>
	public void DisplaySymbolForCode(int animal, int code)
	{
        foreach(SymbolAnimal a in Animals)
        {
            if(a.AnimalSeries == animal)
            {
                a.gameObject.SetActive(true);
                a.DisplayComponentsForCode(code);
            }
            else
            {
                a.gameObject.SetActive(false);
            }
        }
	}
}
