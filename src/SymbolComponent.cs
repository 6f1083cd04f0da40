/*
 * Shows its own GameObject only when the given code is in RelatedCodes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolComponent : MonoBehaviour {

    GameObject m_SelfGameObject;

    public List<int> RelatedCodes = new List<int>();

    void Awake()
    {
        m_SelfGameObject = this.gameObject;
    }

    public void DisplayComponentForCode(int code)
    {
        // Filled here as well because Awake has not run if this object was never active.
        if (m_SelfGameObject == null)
        {
            m_SelfGameObject = this.gameObject;
        }

        if (RelatedCodes.Contains(code))
        {
            m_SelfGameObject.SetActive(true);
        }
        else
        {
            m_SelfGameObject.SetActive(false);
        }
    }

}
