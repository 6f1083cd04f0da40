/*
 * Packs a list of small indices into one int, one decimal digit per entry with the first entry in
 * the ones place, and unpacks it again. The instance and static methods use the same scheme.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Represents a code based on an integer
/// </summary>
public class SymbolCode {

    /***************************************/

    private List<int> CodeVariants = new List<int>();

    /***************************************/

	public int ToInt()
    {
        int ret = -1;
        if(CodeVariants.Count > 0)
        {
            int baseInt = 1;
            ret = 0;
            for (int i = 0; i < CodeVariants.Count; i++)
            {
                // Each index is stored plus one, so [2, 0, 1] becomes 3 + 1×10 + 2×100 = 213. An
                // empty list gives -1, and up to nine entries fit in an int.
                ret += (CodeVariants[i] + 1) * baseInt;
                baseInt *= 10;
            }
        }

        return ret;
    }

    public void FromInt(int code)
    {
        //Bad parameter
        if (code < 1)
        {
            Debug.LogError("Can't parse this code : " + code);
            return;
        }

        CodeVariants.Clear();

        int c = code;
        int val, pow = 10;
        while (c > 0)
        {
            val = c % pow;
            c -= val;
            val /= pow / 10;

            CodeVariants.Add(val - 1);
            pow *= 10;
        }
    }

    public static int GetCodeFromIntList(List<int> list)
    {
        int ret = -1;
        if (list.Count > 0)
        {
            int baseInt = 1;
            ret = 0;
            for (int i = 0; i < list.Count; i++)
            {
                ret += (list[i] + 1) * baseInt;
                baseInt *= 10;
            }
        }

        return ret;
    }

    public static List<int> GetIntListFromCode(int code)
    {
        List<int> ret = new List<int>();
        //Bad parameter
        if (code < 1)
        {
            Debug.LogError("Can't parse this code : " + code);
            return ret;
        }

        int c = code;
        int val, pow = 10;
        while (c > 0)
        {
            // Takes the lowest remaining digit with its place value, strips it from c, then scales
            // it down. For 213 the passes see 3, 10 and 200, which gives [2, 0, 1]. A 0 digit
            // decodes to -1.
            val = c % pow;
            c -= val;
            val /= pow / 10;

            ret.Add(val - 1);
            pow *= 10;
        }

        return ret;
    }
}
