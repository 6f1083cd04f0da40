/*
 * Activates itself, then lets each listed component show or hide itself for the given code.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolComponentCategory : MonoBehaviour
{
    public int AnimalSeries;
    public List<SymbolComponent> m_Componnents = new List<SymbolComponent>();

    public void DisplayComponentsForVariant(int code)
    {
        gameObject.SetActive(true);
        foreach (SymbolComponent sc in m_Componnents)
        {
            sc.DisplayComponentForCode(code);
        }
    }
}
