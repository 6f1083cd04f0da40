/*
 * Represents one attribute of a symbol, shown as one of several child objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolAttributeGroup : MonoBehaviour {

    public List<GameObject> Variants = new List<GameObject>();
	
    void Awake()
    {
        // Both checks only log; the component still runs with too few or too many variants.
        if (Variants.Count < 2)
        {
            Debug.LogError("Not enough variants for this attribute : " + this.name);
        }

        //MAX_ATTRIBUTES is not readable from here
        if (Variants.Count > 8)
        {
            Debug.LogError("ERROR ERROR TOO MUCH VARIANTS FOR THIS ATTRIBUTE. CODE WILL NOT WORK : " + this.name);
        }
    }
    /// <summary>
    /// Displays the variant.
    /// </summary>
    /// <param name="tmp">Tmp.</param>
    public void DisplayVariant(int tmp)
    {
        if (tmp < 0 || tmp >= Variants.Count)
        {
            Debug.LogError("Variant " + tmp + " does not exist for this attribute : " + this.name);
            return;
        }

        // Hides every variant before showing the chosen one. An out-of-range index returns earlier
        // and leaves the display unchanged.
        foreach(GameObject go in Variants)
        {
            go.SetActive(false);
        }

        Variants[tmp].SetActive(true);
    }
}
