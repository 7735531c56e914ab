using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only the m_Content text; any behaviour comes from ViewBase.
/// </summary>
public class RewardDialogView : ViewBase<RewardDialogView>
{
    // Start is called before the first frame update
    public Text m_Content;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
