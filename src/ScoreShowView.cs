using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ScoreShowView : MonoBehaviour
{
    // Start is called before the first frame update

    public Text m_Txt;
    void Start()
    {
        Sequence sequence = DOTween.Sequence();
        // Both tweens start at 0.2 seconds and run together for 1 second, rising 50 units and
        // fading out.
        sequence.Insert(0.2f,transform.DOLocalMoveY(transform.localPosition.y+50,1.0f));
        //创建B句柄并插入到序列指定时间
        sequence.Insert( 0.2f,m_Txt.DOFade(0,1.0f));
        // Appended after both tweens, so the object destroys itself at 1.2 seconds.
        sequence.AppendCallback(showEnd);

       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //展示结束
    void showEnd()
    {
        transform.SetParent(null);
        Destroy(gameObject);
        
    }

}
