/*
 * Keeps a ball's colour index and tinted material, and on touching a collider tagged trap passes
 * that colour to the tile's search.
 */
using UnityEngine;

public class BallView : MonoBehaviour
{
    public int m_colorInd;

    public void setColor(int ind)
    {
        m_colorInd = ind;
        // ind must lie in 0 to 5, the range getColorInd draws from.
        this.gameObject.GetComponent<Renderer>().material.color = AppConst.m_STrapColors[ind];
    }

    //碰撞
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "trap")
        {
            other.gameObject.GetComponentInParent<TrapView>().search(m_colorInd);
        }
    }
}
