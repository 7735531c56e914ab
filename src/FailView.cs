/*
 * Shows a lose panel that pops in, drains a countdown fill over five seconds and then closes
 * itself through clickClose. Closing requests an interstitial ad, and 0.1 seconds later showEnd
 * hides the panel and calls the main game view's clickBack. If a rewarded ad succeeds first,
 * clickSave cancels the pending close and restarts the game instead.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FailView : MonoBehaviour
{
    public Transform m_obj;
    public Transform m_saveBtn;
    public Transform m_closeBtn;
    public Image m_sp;

    void Start()
    {
    }

    public void showView()
    {
        gameObject.SetActive(true);
        WinDoScale();
        m_saveBtn.gameObject.SetActive(true);
        m_sp.fillAmount = 1;
        m_sp.DOFillAmount(0, 5f);
        // The timer is invoked by name, so renaming clickClose breaks it and the CancelInvoke
        // calls in clickSave and showEnd, which use the same string.
        Invoke("clickClose", 5f);
        AudioManager.PlayEffectAudio("lose", false, false);
    }

    public void WinDoScale()
    {
        m_obj.localScale = new Vector3(0.01f, 0.01f, 0.01f);

        m_obj.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    private void saveEnd()
    {
        m_saveBtn.gameObject.SetActive(false);
    }

    void Update()
    {
    }

    public void clickSave()
    {
        ControlsBase<AdControl>.Instance.ShowRwAd("3", delegate()
        {
            ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "复活");
            this.CancelInvoke("clickClose");
            gameObject.SetActive(false);
            Util.Singleton<GameManager>.Instance.reStartGame();
        }, delegate()
        {
        }, delegate()
        {
        });
    }

    public void showEnd()
    {
        CancelInvoke("clickClose");
        gameObject.SetActive(false);
        MainMenuView.m_this.m_MainGameView.clickBack();
    }

    public void clickClose()
    {
        ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "失败插屏");
        ControlsBase<AdControl>.Instance.ShowIntAd("4", delegate()
        {
        }, delegate()
        {
        });
        Invoke("showEnd", 0.1f);
    }
}
