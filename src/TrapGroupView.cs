/*
 * Builds a tower of tile floors and reveals it from the top down. addTrap creates one floor prefab
 * per level, stacks the floors and links every floor and tile back to this group. addEnd then
 * turns every tile black and reveals up to eight floors. Each revealed floor polls itself and
 * reports back through delFloor, which removes it, reveals the next floor and lowers the camera,
 * or through breakFloor. addTrap must run before any other method, because it creates the lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapGroupView : MonoBehaviour
{
    // Start is called before the first frame update

    public Transform m_trapBg;
    private List<GameObject> m_lists;

    private List<TrapfloorView> m_floors;
    /// <summary>
    /// Number of floors still unrevealed; floors at indices below it in m_lists stay black.
    /// changeColor counts it down from the floor count to zero.
    /// </summary>
    private int m_ind;

    void Start()
    {

    }

    public int getFloorNums()
    {
        return m_floors.Count;
    }

    /// <summary>
    /// 添加Trap
    /// </summary>
    public void addTrap()
    {
        m_lists = new List<GameObject>();
        m_floors = new List<TrapfloorView>();

        int floorNums = Util.Singleton<GameManager>.Instance.getFloorNums(Util.Singleton<GameManager>.Instance.m_UserInfo.m_missInd);

        for (int j = 0; j < floorNums; j++)
        {
            GameObject trap = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/MainGame/trapGroupB"));
            trap.transform.SetParent(m_trapBg);
            // Floors stack 3.6 units apart, so floor 0 sits at y 0 and floor 2 at y 7.2; each odd
            // floor also gets a 12 degree turn about Y below.
            trap.transform.localPosition = new Vector3(0, 3.6f * j, 0);
            trap.transform.localScale = Vector3.one;

            m_floors.Add(trap.GetComponent<TrapfloorView>());
            trap.GetComponent<TrapfloorView>().m_floorInd = j;
            trap.GetComponent<TrapfloorView>().m_TrapGroupView = this;

            m_lists.Add(trap);
            if(j%2 == 0){
                continue;
            }
            trap.transform.localRotation = Quaternion.Euler(0, 12, 0);
        }

        TrapView[] views = this.gameObject.GetComponentsInChildren<TrapView>();
        for (int i = 0; i < views.Length; i++)
        {
            
            views[i].m_TrapGroupView = this;

            views[i].m_trapColor.GetComponent<MeshCollider>().enabled = true;
            views[i].m_trapColor.GetComponent<MeshCollider>().convex = true;
        }

        // For example, 10 floors passes 10 and 160.
        MainMenuView.m_this.m_MainGameView.setFloors(m_lists.Count,m_lists.Count*16);

        m_ind = m_lists.Count;
    }

    

    void initColor(){
        for (int i = 0; i < m_lists.Count; i++)
        {
            TrapView[] views = m_lists[i].GetComponentsInChildren<TrapView>();
            for (int j = 0; j < views.Length; j++)
            {
               views[j].initColor();
            }
        }
    }

    void changeColor()
    {
        // When nothing is left to reveal this returns at once, so extra calls do nothing.
        if(m_ind <= 0){
            return;
        }



        // Takes the highest floor that is still black; after the decrement, m_ind is that floor's
        // index.
        TrapView[] views = m_lists[m_ind-1].GetComponentsInChildren<TrapView>();

        m_ind -= 1;

        m_floors[m_ind].startView();

        for (int i = 0; i < views.Length; i++)
        {
            
            views[i].m_TrapGroupView = this;

            views[i].m_trapColor.SetActive(true);
            views[i].m_trapColor.GetComponent<MeshCollider>().enabled = true;
            views[i].m_trapColor.GetComponent<MeshCollider>().convex = true;

            // The bottom floor, index 0, stays kinematic. Every other revealed floor gets a free
            // rigidbody with gravity so its tiles can drop.
            if(m_ind == 0){
                views[i].setTp(true);
            }else{
                views[i].setTp(false);
                views[i].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                views[i].GetComponent<Rigidbody>().useGravity = true;
                views[i].GetComponent<Rigidbody>().isKinematic = false;

                views[i].GetComponent<MeshCollider>().enabled = true;
                views[i].GetComponent<MeshCollider>().convex = true;

                
            }
            
        }

        if(m_ind <= 0){
            return;
        }

        // The floor just below the revealed one is made kinematic, without gravity, on layer 22,
        // so it holds up the tiles above while staying black.
        views = m_lists[m_ind-1].GetComponentsInChildren<TrapView>();
        for (int i = 0; i < views.Length; i++)
        {
            views[i].GetComponent<MeshCollider>().enabled = true;
            views[i].GetComponent<MeshCollider>().convex = true;
            views[i].m_TrapGroupView = this;
            views[i].GetComponent<Rigidbody>().useGravity = false;
            views[i].gameObject.layer = 22;
            views[i].GetComponent<Rigidbody>().isKinematic = true;
            views[i].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        }

        
    }

    public void addEnd()
    {
        initColor();

        TrapView[] views = this.gameObject.GetComponentsInChildren<TrapView>();
        for (int i = 0; i < views.Length; i++)
        {
            views[i].m_TrapGroupView = this;

            views[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
            views[i].m_trapfw.transform.SetParent(null);
            Destroy(views[i].m_trapfw);
            views[i].m_trapfw = null;
        }

        // Reveals up to eight floors. With 20 floors m_ind ends at 12 and floors 12 to 19 are in
        // play; with 5 floors the last three calls return early.
        for (int i = 0; i < 8; i++)
        {
            changeColor();
        }
    }
    

    public void delTrap()
    {
    }

    /// <summary>
    /// 删除level
    /// </summary>
    public void delFloor(TrapfloorView floor)
    {
        // The Contains guard turns repeat reports from a floor's repeating poll into no-ops, so
        // each floor reveals only one more floor and moves the camera once.
        if(m_floors.Contains(floor)){
            m_floors.Remove(floor);

            changeColor();
            MainMenuView.m_this.m_MainGameView.downCamera();
        }
    }

    public void breakFloor(TrapfloorView floor)
    {
        // Only floors still tracked are forwarded, so once delFloor has removed a floor, its later
        // break reports are dropped.
        if (m_floors.Contains(floor))
        {
            MainMenuView.m_this.m_MainGameView.breakFloor(floor.m_floorInd);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
