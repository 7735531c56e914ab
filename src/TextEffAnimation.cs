using UnityEngine;
using UnityEngine.UI;

public class TextEffAnimation : MonoBehaviour
{
    public void startMove()
    {
        // ScoreShowView rises, fades out and removes the popup.
        this.gameObject.AddComponent<ScoreShowView>().m_Txt = this.gameObject.GetComponentInChildren<Text>();
    }
}
