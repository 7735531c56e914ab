using UnityEngine;
using UnityEngine.UI;

public class ScoreTxtView : MonoBehaviour
{
    public Text m_txt;

    public TextEffAnimation m_TextEffAnimation;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void showView(int val)
    {
        // Shows the value with a plus sign, for example 5 becomes "+5", then starts the move
        // effect.
        m_txt.text = "+"+val;
        m_TextEffAnimation.startMove();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
