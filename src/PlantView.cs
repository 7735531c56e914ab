using UnityEngine;

public class PlantView : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider collider){
        onColl(collider);
    }

    //接触
    void onColl(Collider collider){
        // The object is unparented before Destroy, which only takes effect at frame end, so
        // searches through its old parent stop finding it at once.
        collider.transform.SetParent(null);
        Destroy(collider.gameObject);
        MainMenuView.m_this.m_MainGameView.breakTrap();
    }
}
