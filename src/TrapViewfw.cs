/*
 * Trigger helper for a tile. On contact it records neighbouring tiles in its tile's m_list, and on
 * touching a plat-tagged collider it calls the group's delTrap and destroys itself.
 */
using UnityEngine;

public class TrapViewfw : MonoBehaviour
{
    // Start is called before the first frame update
    public TrapView m_TrapView;
    void Start()
    {
        
    }

    //消除逻辑判定
    void OnTriggerEnter(Collider other)
    {
        string strTagName = other.gameObject.tag;
        if (strTagName == "ball")
        {
            return;
        } 
        else if (strTagName == "plat")
        {
            m_TrapView.m_TrapGroupView.delTrap();
            this.transform.SetParent(null);
            Destroy(this.gameObject);
        }
        else if (strTagName == "wallfw")
        {
            // The Contains check keeps each neighbour only once; nothing on exit removes it.
            if(!m_TrapView.m_list.Contains(other.gameObject.GetComponentInParent<TrapView>())){
                m_TrapView.m_list.Add(other.gameObject.GetComponentInParent<TrapView>());
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        string strTagName = other.gameObject.tag;
        if (strTagName == "ball")
        {
            return;
        } 
        else if (strTagName == "plat")
        {
            
        }
        else if (strTagName == "wallfw")
        {
        }
    }
}
