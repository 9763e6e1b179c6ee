/*
 * Tracks pin-layer objects inside this trigger, listing each one once. When an exit empties the
 * list, it calls GameManager.AllPinsDown(false). Clear empties the list without making that call.
 * Objects that were never listed are ignored on exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class PinSearcher : Singleton<PinSearcher>
{
    List<GameObject> m_PinsList = new List<GameObject>();

    public void Clear() 
    {
        m_PinsList.Clear();
    }
  
    void OnTriggerEnter(Collider i_Collider)
    {
        if (i_Collider.gameObject.layer == LayerMask.NameToLayer("Pins") 
            && 
            !m_PinsList.Contains(i_Collider.gameObject)
           )
        {
            m_PinsList.Add(i_Collider.gameObject);
        }
    }

    void OnTriggerExit(Collider i_Collider)
    {
        if (m_PinsList.Contains(i_Collider.gameObject))
        {
            m_PinsList.Remove(i_Collider.gameObject);

            if (m_PinsList.Count == 0)
            {
                Singleton<GameManager>.Instance.AllPinsDown(false);
            }
        }
    }
}
