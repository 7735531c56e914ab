/*
 * Resets this object's Image to opaque white, fades it out linearly over one second, then hides
 * the object once the fade finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingView : MonoBehaviour
{
    void Start()
    {
    }

    public void showView()
    {
        gameObject.SetActive(true);
        GetComponent<Image>().color = Color.white;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(GetComponent<Image>().DOFade(0, 1f).SetEase(Ease.Linear));
        sequence.AppendCallback(() =>
        {
            gameObject.SetActive(false);
        });
        sequence.SetEase(Ease.Linear);
    }

    void Update()
    {

    }
}
