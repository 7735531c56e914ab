/*
 * Tracks the tiles of one floor and, once polling starts, reports to its group when the floor has
 * cleared or lost tiles. Start gathers the child tiles and links them back to this floor.
 * startView begins calling isBlock after one second, then every half second.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapfloorView : MonoBehaviour
{
    // Start is called before the first frame update
    public TrapGroupView m_TrapGroupView;
    private List<TrapView> m_objs;
    public bool m_isBreak;

    public int m_floorInd = -1;
    void Start()
    {
        m_objs = new List<TrapView>();
        TrapView[] views = this.gameObject.GetComponentsInChildren<TrapView>();
        for (int i = 0; i < views.Length; i++)
        {
            views[i].m_TrapfloorView = this;
            m_objs.Add(views[i]);
        }
    }

    public void startView(){
        this.InvokeRepeating("isBlock", 1, 0.5f);
    }

    /// <summary>
    /// The floor is finished (isEnd) once every live tile is marked down or has fallen. hasBreak
    /// reports a break when any tile is null, deleted or newly fallen.
    /// </summary>
    void isBlock(){
        bool isEnd = true;
        bool hasBreak = false;
        for (int i = 0; i < m_objs.Count; i++)
        {
            if(m_objs[i] != null){
                if(!m_objs[i].m_isDel){
                    if(!m_objs[i].m_isDown){
                        // A tile 2 or more units below the floor's own height counts as fallen;
                        // with the floor at y 7.2, a tile at y 5.1 is marked down. It is marked
                        // only once, so it signals a new break on that poll alone.
                        if(m_objs[i].transform.position.y <= (this.transform.position.y-2)){
                            m_objs[i].m_isDown = true;
                            hasBreak = true;
                        }else{
                            isEnd = false;
                            break;
                        }
                    }else{

                    }
                }else{
                    hasBreak = true;
                }
            }else{
                hasBreak = true;
            }
            
        }

        if(!isEnd){
            // The first loop can stop early, so this second pass rescans every tile for a missing,
            // deleted or newly fallen one.
            for (int i = 0; i < m_objs.Count; i++)
            {
                if(m_objs[i] != null){
                    if(!m_objs[i].m_isDel){
                        if(!m_objs[i].m_isDown){
                            if(m_objs[i].transform.position.y <= (this.transform.position.y-2)){
                                hasBreak = true;
                                break;
                            }
                        }else{

                        }
                    }else{
                        hasBreak = true;
                        break;
                    }
                }else{
                    hasBreak = true;
                    break;
                }
            }
        }
        


        // Both reports can fire in one poll. delFloor runs first and removes the floor, so the
        // group's Contains check drops the breakFloor that follows. A floor with no tiles reports
        // finished on its first poll.
        if(isEnd){
            m_TrapGroupView.delFloor(this);
        }

        if(hasBreak){
            m_TrapGroupView.breakFloor(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
