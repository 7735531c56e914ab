/*
 * Win screen. showEf pops the panel in, plays the win sound and shows the high score. The next
 * button shows an interstitial ad and, after a short delay, starts the next game through the menu.
 * The reward button grants tools through a rewarded ad before doing the same.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WinView : MonoBehaviour
{
    // Start is called before the first frame update

    public Transform m_obj;
    public Text m_txt;
    void Start()
    {
        
    }

    public void showEf()
    {
        WinDoScale();
        AudioManager.PlayEffectAudio("win",false,false);
        m_txt.text = "Highest Score: "+Util.Singleton<GameManager>.Instance.m_UserInfo.m_hightSrc;
    }

    //动画
    public void WinDoScale()
    {

        // Starts at 0.01 scale and grows to full size over 0.2 seconds with an overshooting
        // OutBack ease.
        m_obj.localScale = new Vector3(0.01f, 0.01f, 0.01f);

        m_obj.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);


    }

    //展示广告
    void showAd()
    {
        ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "胜利插屏");
        ControlsBase<AdControl>.Instance.ShowIntAd("4",() => {
                                                       },() => {
                                                       });
    }

    void showEnd()
    {
        // nextMiss resets the game and starts the game view before the loading view is shown.
        MainMenuView.m_this.nextMiss();
         MainMenuView.m_this.m_LoadingView.showView();
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void clickNext()
    {
        showAd();
        this.gameObject.SetActive(false);
        Invoke("showEnd",0.1f);
    }

    public void clickReward()
    {
                //视频广告
                        ControlsBase<AdControl>.Instance.ShowRwAd("3", () =>
                        {
                             ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "胜利奖励");
                            // Only the first of the three callbacks does anything: it grants
                            // tools, hides the panel and moves on as clickNext does.
                            Util.Singleton<GameManager>.Instance.AddTools(1, 1);
                            

                            this.gameObject.SetActive(false);
                        Invoke("showEnd", 0.1f);

                            
                        },
                        () => {
                        },
                        () =>
                        {
                        });
    }
}
