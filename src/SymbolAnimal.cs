/*
 * Handles one animal series built from attribute groups. A code holds one variant index per
 * attribute in SymbolCode's digit format. This class decodes codes for display and builds random
 * or partly changed codes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolAnimal : MonoBehaviour {

    public int AnimalSeries = 0;
    public List<SymbolAttributeGroup> Attributes = new List<SymbolAttributeGroup>();

    public void DisplayComponentsForCode(int code)
    {
        List<int> intList = SymbolCode.GetIntListFromCode(code);

        // Decoding must yield exactly one index per attribute; otherwise an error is logged and
        // nothing is shown.
        if (intList.Count != Attributes.Count)
        {
            Debug.LogError("[SymbolDisplayer] Code does not translate to the right amout of attributes (" + Attributes.Count + ") : " + code);
            return;
        }

        for (int i = 0; i < intList.Count; i++)
        {
            Attributes[i].DisplayVariant(intList[i]);
        }
    }
    public int GetRandomCode()
    {
        List<int> retInt = new List<int>();
        for (int i = 0; i < Attributes.Count; i++)
        {
            // Random.Range with ints excludes the maximum, so every index is a valid variant.
            retInt.Add(Random.Range(0, Attributes[i].Variants.Count));
        }

        return SymbolCode.GetCodeFromIntList(retInt);
    }
    public int GetSimilarCode(int code, int differences)
    {
        List<int> intList = SymbolCode.GetIntListFromCode(code);

        if (differences > Attributes.Count)
        {
            Debug.LogWarning("Can't have that many differences on this symbol.");
            differences = Attributes.Count;
        }

        List<int> attributesE = new List<int>();
        for (int i = 0; i < Attributes.Count; i++)
        {
            attributesE.Add(i);
        }

        // Each pass removes its attribute from attributesE, so no attribute is picked twice. The
        // new variant is drawn from all variants and can equal the old one, so the result may
        // differ in fewer attributes than requested.
        for (int i = 0; i < differences; i++)
        {
            int idx = Random.Range(0, attributesE.Count);
            int idx2 = attributesE[idx];
            attributesE.RemoveAt(idx);

            List<int> possibilities = new List<int>();
            for (int j = 0; j < Attributes[idx2].Variants.Count; j++)
            {
                possibilities.Add(j);
            }

            intList[idx2] = possibilities[Random.Range(0, possibilities.Count)];
        }

        return SymbolCode.GetCodeFromIntList(intList);
    }
}
