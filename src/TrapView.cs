/*
 * Holds one coloured tile and removes connected tiles of the same colour. On start the tile takes
 * its colour index from GameManager.getColorInd and is made kinematic. setTp later makes it
 * matchable and sets its physics. search deletes the tile, scores it, and plays a blast effect and
 * a vibration. It then calls search on each neighbour in m_list, which trigger contacts fill, so
 * one hit clears a whole same-coloured group.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TrapView : MonoBehaviour
{
    // Start is called before the first frame update
    private int m_colorInd = -1;
    /// <summary>
    /// Stays false until setTp runs, so tiles on floors that are not yet revealed ignore search.
    /// </summary>
    private bool m_isInit;
    public TrapfloorView m_TrapfloorView;
    public TrapGroupView m_TrapGroupView;
    public GameObject m_trapColor;
    public GameObject m_trapfw;

    public bool m_isDel;
    public bool m_isDown;

    /// <summary>
    /// Neighbouring tiles added by trigger contacts; it can hold destroyed entries, which search
    /// skips with its null check.
    /// </summary>
    public List<TrapView> m_list = new List<TrapView>();
    void Start()
    {
        this.gameObject.GetComponent<Rigidbody>().useGravity = false;
        this.gameObject.GetComponent<Rigidbody>().isKinematic = true;

        setColor();
    }

    void setColor()
    {
        int colorInd = Util.Singleton<GameManager>.Instance.getColorInd();
        this.gameObject.GetComponent<MeshRenderer>().material.color = AppConst.m_STrapColors[colorInd];
        m_colorInd = colorInd;
    }

    public void initColor(){
        this.gameObject.GetComponent<MeshRenderer>().material.color = Color.black;
    }

    /// <summary>
    /// Restores the real colour after initColor blacked it out. The colour child goes on layer 16
    /// to 21 for indices 0 to 5; any other index keeps its layer. A true isBottom keeps the tile
    /// kinematic.
    /// </summary>
    public void setTp(bool isBottom)
    {
        m_trapColor.tag = "trap";
        this.gameObject.GetComponent<MeshRenderer>().material.color = AppConst.m_STrapColors[m_colorInd];
        m_isInit = true;
        if (m_colorInd == 0)
        {
            m_trapColor.layer = 16;
        }
        else if (m_colorInd == 1)
        {
            m_trapColor.layer = 17;
        }
        else if (m_colorInd == 2)
        {
            m_trapColor.layer = 18;
        }
        else if (m_colorInd == 3)
        {
            m_trapColor.layer = 19;
        }
        else if (m_colorInd == 4)
        {
            m_trapColor.layer = 20;
        }
        else if (m_colorInd == 5)
        {
            m_trapColor.layer = 21;
        }

        this.gameObject.layer = 22;
        if (!isBottom)
        {
            this.gameObject.GetComponent<Rigidbody>().useGravity = true;
            this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
        }
        else
        {
            this.gameObject.GetComponent<Rigidbody>().useGravity = false;
            this.gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
        
    }

    

    public int getColor()
    {
        return m_colorInd;
    }

    public void search(int ind)
    {
        

        if(m_isDel){
            return;
        }
        if (m_colorInd != ind)
        {
            return;
        }

        if(this.transform == null){
            return;
        }

        if(m_isInit == false){
            return;
        }

        // m_isDel is set before recursing, so when two tiles list each other, the second visit
        // stops at the first check and the recursion ends.
        this.m_isDel = true;

        this.transform.SetParent(null);
        // Unity destroys the object only at the end of the frame, so the transform and fields are
        // still usable below.
        Destroy(this.gameObject);

        
        
        //爆炸粒子特效
        MainMenuView.m_this.m_MainGameView.breakTrap();
        ControlsBase<AndroidControl>.Instance.PlayShock(50);//震动

        // Scores one point per tile, so a group of five matching tiles calls addScore(1) five
        // times.
        MainMenuView.m_this.m_MainGameView.addScore(1);
        string fileName = "Prefab/fx/blast";
        GameObject gameObj = GameObject.Instantiate(ResourcesLoad.Load<GameObject>(fileName));
        gameObj.transform.SetParent(MainMenuView.m_this.m_MainGameView.m_effBg);
        // The tile was unparented above, so its localPosition now holds its world position.
        gameObj.transform.localPosition = this.transform.localPosition;
        gameObj.transform.localScale = Vector3.one;

        gameObj.GetComponentInChildren<Renderer>().material.color = AppConst.m_STrapColors[ind];
        
        float angleX = Random.value * 360;
        float angleY = Random.value * 360;
        float angleZ = Random.value * 360;
        gameObj.transform.localRotation = Quaternion.Euler(new Vector3(angleX, angleY, angleZ));
        // The blast object removes itself one second later through a DOTween sequence.
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1);
        sequence.AppendCallback(()=>{
            gameObj.transform.SetParent(null);
            Destroy(gameObj);
        });

        for (int i = 0; i < m_list.Count; i++)
        {
            if(m_list[i] != null){
                m_list[i].search(ind);
            }   
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
