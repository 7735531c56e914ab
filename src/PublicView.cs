/*
 * Shows or hides the diamond tips panel when named events arrive from EventsMgr, attaching its
 * handlers in Start and detaching them in OnDestroy.
 */
using UnityEngine;
using Engine;
using UnityEngine.UI;

public class PublicView : MonoBehaviour
{
    public Transform m_dtips;
    // Start is called before the first frame update
    void Start()
    {
        InitEventListener();
    }

    void OnDestroy()
    {
        RemoveEventListener();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void reflushDiamond(object data)
    {
    }

    void showDiamondTips(object data)
    {
        m_dtips.gameObject.SetActive(true);
    }

    void hideDiamondTips(object data)
    {
        m_dtips.gameObject.SetActive(false);
    }

    public void InitEventListener()
    {
        EventsMgr.Instance.AttachEvent("Diamond_Reflush",reflushDiamond);
        EventsMgr.Instance.AttachEvent("Diamond_FreeTipsShow",showDiamondTips);
        EventsMgr.Instance.AttachEvent("Diamond_FreeTipsHide",hideDiamondTips);
    }

    private void RemoveEventListener()
    {
        // Passes the same method groups used in InitEventListener, so each detach matches the
        // handler that was attached.
        EventsMgr.Instance.DetachEvent("Diamond_Reflush",reflushDiamond);
        EventsMgr.Instance.DetachEvent("Diamond_FreeTipsShow",showDiamondTips);
        EventsMgr.Instance.DetachEvent("Diamond_FreeTipsHide",hideDiamondTips);

    }
}
