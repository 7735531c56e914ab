using UnityEngine;

public class SysView : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnEnable()
    {
        // Scaled game time stops while this panel is active. Disabling it always sets the scale
        // back to 1.
        Time.timeScale = 0;
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void clickClose()
    {
        this.gameObject.SetActive(false);
    }

}
