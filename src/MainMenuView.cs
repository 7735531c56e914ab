/*
 * Drives the main menu. On start it stores itself in the static m_this, which other scripts use to
 * reach the game view. It resets and pauses the game through GameManager, shows the stored high
 * score, and starts background music according to the saved sound setting. The settings buttons
 * flip the vibration and sound flags in the user info and swap matching sprites. The start button
 * hides the menu and opens the game view.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//主菜单界面
public class MainMenuView : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so any script that reaches MainGameView through this field needs the menu's
    /// Start to have run first.
    /// </summary>
    public static MainMenuView m_this;

    public MainGameView m_MainGameView;

    public PublicView m_PublicView;
    public static bool m_isFirst = true;

    public Image m_sharkBtn;
    public Image m_soundBtn;

    public LoadingView m_LoadingView;

    public Text m_txt;

    public bool m_isCatchAd;

    void Start()
    {
        m_this = this;
        initView();

        //初始化背景音乐
        if(Util.Singleton<GameManager>.Instance.m_UserInfo.SoundState)
        {
            // m_isStop mirrors the saved sound flag before PlayBGM is called, and clickSoundBtn
            // keeps the two in step afterwards.
            AudioManager.m_isStop = false;
        }
        else
        {
            AudioManager.m_isStop = true;
        }
        AudioManager.SetBGMVolume(100);
        AudioManager.PlayBGM("bgm");
    }

    void readyAd()
    {
        m_isCatchAd = true;
    }

    public void nextMiss()
    {
        // Resets game state before the game view starts; startGameView gets 1 and 1, the same
        // values the start button passes.
        Util.Singleton<GameManager>.Instance.initGame();
        m_MainGameView.startGameView(1,1);
    }

    public void initView()
    {
        // Reactivates the menu itself, so this can also bring the menu back after
        // clickStartMissGame has hidden it.
        this.gameObject.SetActive(true);

        m_PublicView.gameObject.SetActive(true);
        m_MainGameView.gameObject.SetActive(false);

        Util.Singleton<GameManager>.Instance.initGame();
        //暂停
        Util.Singleton<GameManager>.Instance.OnPause();

        m_txt.text = "Highest Score: "+Util.Singleton<GameManager>.Instance.m_UserInfo.m_hightSrc;
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Unity reports Android's back button as Escape; it is passed to the native side as a
            // doback call with two empty callbacks.
            ControlsBase<AndroidControl>.Instance.CallAndroidFunc("doback", string.Empty,
            () => {
            },
            () => {
            });
        }
    }


    public void clickSysBtn()
    {
        AudioManager.PlayEffectAudio("click",false,false);
        // Each settings button toggles its own visibility on its own. When a button is shown, its
        // sprite is refreshed from the saved flag first, and the _o sprite means on.
        if (this.m_sharkBtn.gameObject.activeSelf)
        {
            this.m_sharkBtn.gameObject.SetActive(false);
        }
        else
        {
            if (Util.Singleton<GameManager>.Instance.m_UserInfo.YaoState)
            {
                m_sharkBtn.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/btn_zhendong_o");
            }
            else
            {
                m_sharkBtn.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/btn_zhendong");
            }
            this.m_sharkBtn.gameObject.SetActive(true);
        }

        if (this.m_soundBtn.gameObject.activeSelf)
        {
            this.m_soundBtn.gameObject.SetActive(false);
        }
        else
        {
            if (Util.Singleton<GameManager>.Instance.m_UserInfo.SoundState)
            {
                m_soundBtn.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/btn_music_o");
            }
            else
            {
                m_soundBtn.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/btn_music_d");
            }
            this.m_soundBtn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 震动设置
    /// </summary>
    public void clickSharkBtn()
    {
        // Flips the vibration flag and the sprite together so the icon matches the state, then
        // calls OnPause as the sound handler does.
        if (Util.Singleton<GameManager>.Instance.m_UserInfo.YaoState)
        {
            Util.Singleton<GameManager>.Instance.m_UserInfo.YaoState = false;


            m_sharkBtn.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/btn_zhendong");
        }
        else
        {
            Util.Singleton<GameManager>.Instance.m_UserInfo.YaoState = true;

            m_sharkBtn.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/btn_zhendong_o");
        }

        Util.Singleton<GameManager>.Instance.OnPause();
    }
    /// <summary>
    /// 声音设置
    /// </summary>
    public void clickSoundBtn()
    {
        if (Util.Singleton<GameManager>.Instance.m_UserInfo.SoundState)
        {
            Util.Singleton<GameManager>.Instance.m_UserInfo.SoundState = false;

            m_soundBtn.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/btn_music_d");

            // Turning sound off sets m_isStop and stops the music. Turning it on clears m_isStop
            // before PlayBGM, the same order Start uses.
            AudioManager.m_isStop = true;
            AudioManager.StopBGM();
        }
        else
        {
            Util.Singleton<GameManager>.Instance.m_UserInfo.SoundState = true;

            m_soundBtn.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/btn_music_o");

            AudioManager.m_isStop = false;
            AudioManager.PlayBGM("bgm");
        }
        //暂停
        Util.Singleton<GameManager>.Instance.OnPause();
    }
    /// <summary>
    /// 跳转主界面
    /// </summary>
    public void clickStartMissGame()
    {
        AudioManager.PlayEffectAudio("click",false,false);
        // Only the menu is hidden here; unlike nextMiss, initGame is not called again, so the
        // reset already done in initView stands.
        this.gameObject.SetActive(false);
        m_MainGameView.startGameView(1,1);
    }
}
