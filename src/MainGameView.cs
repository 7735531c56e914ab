/*
 * Runs one level of a tower shooting game: it readies the ball waiting to be fired, turns screen
 * taps into physics forces, turns the scene on horizontal drags, counts broken traps for the
 * progress bar, and switches to the win or fail screen. initGameView clears the old balls and
 * builds a new trap group, and startGameView must follow it, because it reads that group's floor
 * count to move the camera up the tower; downCamera then lowers the camera one floor per call. The
 * ball supply is GameManager's m_ballNum, which addBall lowers as it readies each ball, so the
 * count can drop below zero to block clickShot during a three-second countdown to gameFail.
 * breakTrap, endGameView and gameFail share the m_isEnd flag, which keeps end-of-round work from
 * running twice. A tool or a rewarded ad turns on m_isConShoot for ten seconds, and balls readied
 * during that time are not counted.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class MainGameView : MonoBehaviour {


    public Transform m_Plant;

    public Transform m_ballBg;
    public Transform m_ballRunBg;
    public Transform m_trapBg;
    public Transform m_cameraBg;
    public Transform m_effBg;

    public FailView m_FailView;
    public WinView m_WinView;

    /// <summary>
    /// Set when a round is won or lost and cleared by startGameView and saveGame; breakTrap,
    /// endGameView and gameFail check it first.
    /// </summary>
    public bool m_isEnd;
    private GameObject m_ballNow;
    private GameObject m_ballRd;

    public Camera m_Camera;
    public Slider m_Slider;
    public Image m_SliderBg;
    public Image m_SliderFg;
    public Image m_SliderTc;
    public Text m_SliderTxt;

    public Image m_lastLvImg;
    public Image m_nowLvImg;
    public Image m_nextLvImg;

    public Image m_rEndImg;
    public Text m_rEndTImeTxt;

    public Transform m_btn;

    public Transform m_timeBg;
    public Image m_timeSp;

    public Text m_lastLvTxt;
    public Text m_nowLvTxt;
    public Text m_nextLvTxt;

    public Text m_ballNumTxt;

    /// <summary>
    /// While true, addBall does not lower the ball count; clickConTool sets it for ten seconds and
    /// ReEndStop clears it.
    /// </summary>
    public bool m_isConShoot;

    // 楼层
    private int m_floors;

    /// <summary>
    /// Both start at the count given to setFloors; breakFloor lowers only m_floorFuls, and only
    /// once per floor index.
    /// </summary>
    int m_floorMaxs;
    int m_floorFuls;

    /// <summary>
    /// Holds one entry per floor, which stays true until breakFloor first hits that index, so a
    /// repeated break of the same floor changes nothing.
    /// </summary>
    private List<bool> m_floorTps = new List<bool>();
    private string m_trapAddStr = "a1";

    public Button m_btnTool1;
    public Image m_adLogo1;

    public Image m_toolNumbg1;
    public Text m_toolNumtxt1;

    private TrapGroupView m_TrapGroupView;
    /// <summary>
    /// Holds the current camera sequence, either the climb from startGameView or the endless spin
    /// after a win, so initGameView can pause it when the next round starts.
    /// </summary>
    private Sequence m_cameraEff;

    // 陷阱
    public int m_trapNums;
    /// <summary>
    /// Denominator of the progress bar, set by setFloors to the starting trap count minus the 30
    /// traps that don't have to be broken.
    /// </summary>
    public int m_trapNumMax;
    /// <summary>
    /// The pointer position and m_cameraBg yaw are saved in onTouchEnter, and onTouchMove measures
    /// the drag and the new rotation against them.
    /// </summary>
    Vector3 m_touchSPos;
    float m_rotaVal;

    /// <summary>
    /// Becomes true once a drag goes past 20 pixels and stays true until the next touch starts, so
    /// the click that ends the drag does not also shoot.
    /// </summary>
    bool m_isMove;
    private int m_scoreVal;

    private Sequence m_txtSeq;
    public Text m_missscoreTxt;
    public Transform m_missscoreTxtBg;
    /// <summary>
    /// While a burst of scores is playing, each later point is queued with a delay that grows by
    /// 0.05 s.
    /// </summary>
    private bool m_isAddTxt;
    private float m_AddTxtTimes;

    void Start()
    {

    }

    void OnDisable()
    {
        // Stops the repeating ad check started in OnEnable while the view is hidden, for example
        // after clickBack.
        CancelInvoke("IsAdCatch");
    }

    void OnEnable()
    {
        // Called first without the ad flag, so with no tools left the button stays disabled until
        // an ad check reports that an ad is ready.
        setBtnTp();
        // First check after one second, then another every eleven seconds while the view is
        // enabled.
        InvokeRepeating("IsAdCatch", 1.0f, 11.0f);
    }

    private void IsAdCatch()
    {
      
        // readyAd is passed as the callback, and it is the only route here to setBtnTp(true).
        ControlsBase<AndroidControl>.Instance.CallAndroidFunc("isCatchAd", string.Empty, readyAd);
    }

    void readyAd()
    {
        setBtnTp(true);
    }

    /// <summary>
    /// With tools left, the button is on and shows the count; with none, it is usable only when
    /// adCatch is true, and then it shows the ad logo. Example: count 0 and adCatch false give a
    /// disabled button with the logo and count badge hidden.
    /// </summary>
    public void setBtnTp(bool adCatch = false)
    {
        if (Util.Singleton<GameManager>.Instance.m_UserInfo.m_tool1Nums <= 0)
        {
            if (adCatch)
            {
                m_btnTool1.interactable = true;
                m_adLogo1.gameObject.SetActive(true);
            }
            else
            {
                m_btnTool1.interactable = false;
                m_adLogo1.gameObject.SetActive(false);
            }

            m_toolNumbg1.gameObject.SetActive(false);

        }
        else
        {
            m_toolNumtxt1.text = Util.Singleton<GameManager>.Instance.m_UserInfo.m_tool1Nums + "";
            m_btnTool1.interactable = true;
            m_adLogo1.gameObject.SetActive(false);
            m_toolNumbg1.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Resets the view for a new round. It must run before startGameView, which reads the trap
    /// group built here through m_TrapGroupView.
    /// </summary>
    public void initGameView()
    {
        // 初始化玩家
        m_ballNow = null;
        m_ballRd = null;

        m_btn.gameObject.SetActive(true);
        m_ballNumTxt.gameObject.SetActive(false);

        m_timeBg.gameObject.SetActive(false);

        m_isConShoot = false;
        m_rEndImg.gameObject.SetActive(false);

        if (m_FailView.gameObject.activeSelf)
        {
            m_FailView.gameObject.SetActive(false);
        }
      
        removeAllChild(m_ballBg);
        removeAllChild(m_ballRunBg);

        addTrapGroup("a1");
        // Pausing and dropping the stored sequence keeps a win spin or an unfinished climb from
        // the last round from moving the camera.
        if (m_cameraEff != null)
        {
            m_cameraEff.Pause();
            m_cameraEff = null;
        }
        m_cameraBg.DOPause();

        m_SliderTxt.text = "0%";

        m_isAddTxt = false;
        m_AddTxtTimes = 0;
        m_scoreVal = 0;
        m_missscoreTxt.text = "0";
    }

    public void startGameView(int mod, int lv)
    {
        m_ballNumTxt.gameObject.SetActive(true);
        MainMenuView.m_isFirst = false;

        m_isEnd = false;
        Util.Singleton<GameManager>.Instance.startGame();
        m_Slider.value = 0.0f;

        int cNow = Util.Singleton<GameManager>.Instance.m_UserInfo.m_missInd;

        // At level 1 the left marker image is hidden. The labels are still filled from m_missInd,
        // so 5 gives 4, 5 and 6.
        if (cNow == 1)
        {
            m_lastLvImg.gameObject.SetActive(false);
        }
        else
        {
            m_lastLvImg.gameObject.SetActive(true);
        }


        m_lastLvTxt.text = (cNow-1) + "";
        m_nowLvTxt.text = cNow + "";
        m_nextLvTxt.text = (cNow + 1) + "";

        this.gameObject.SetActive(true);

        addBall();

        m_Camera.transform.localPosition = new Vector3(0, 7, -10);

        // Floors beyond the first 8 decide the climb. Each floor sits 3.6 units above the one
        // below, and the lowest camera height is y = 7.
        int extraFloors = m_TrapGroupView.getFloorNums() -8;

        // Integer division adds one second per eight extra floors. Example: 24 floors give
        // extraFloors 16 and time 3, so the camera rises to 16 × 3.6 + 7 = 64.6 over 3 s while
        // m_cameraBg turns 1080 degrees.
        int time = (extraFloors / 8) + 1;
        m_cameraEff = DOTween.Sequence().Insert(0.0f, m_Camera.transform.DOLocalMoveY(extraFloors * 3.6f + 7.0f, time).SetEase(Ease.InSine))

            .Insert(0.0f, m_cameraBg.DOLocalRotate(new Vector3(0, 360 * time, 0), time, RotateMode.LocalAxisAdd).SetEase(Ease.InSine))
            ;


        // Fires 0.1 s after both tweens finish and tells the trap group that the intro is over.
        m_cameraEff.InsertCallback(time + 0.1f, () =>
        {
            m_TrapGroupView.addEnd();

        });

        // downCamera counts down from this value.
        m_floors = extraFloors;
    }

    public void downCamera()
    {
        // Example: with m_floors at 2, it becomes 1 and the camera moves to y = 10.6 over 0.3 s.
        // Once the value goes below zero, the camera stays where it is.
        m_floors--;
        if (m_floors < 0)
        {
            return;
        }
        // Pausing the camera's running tweens first keeps an older move, such as the intro climb,
        // from fighting the new one.
        m_Camera.transform.DOPause();
        m_Camera.transform.DOLocalMoveY(m_floors * 3.6f +7.0f, 0.3f);
    }
    
    /// <summary>
    /// Revives a failed round with three balls: addBall shows 3 and leaves 2 in reserve. Because
    /// m_ballNum is positive again, a gameFail call that is still pending does nothing.
    /// </summary>
    public void saveGame()
    {
        m_isEnd = false;
        m_FailView.gameObject.SetActive(false);
        m_ballNumTxt.gameObject.SetActive(true);
        m_timeBg.gameObject.SetActive(false);
        Util.Singleton<GameManager>.Instance.m_ballNum = 3;
        addBall();
        m_btn.gameObject.SetActive(true);

    }

    public void endGameView(bool isWin)
    {

        if (isWin)
        {
            // A WinView that is already visible means this win was handled, so only the shoot
            // button is hidden again at the end.
            if (!m_WinView.gameObject.activeSelf)
            {
                if (m_FailView.gameObject.activeSelf)
                {
                    m_FailView.gameObject.SetActive(false);
                }

                if (m_isEnd)
                {
                    return;
                }
                m_isEnd = true;

                m_ballNow.SetActive(false);
                m_ballNumTxt.gameObject.SetActive(false);

                

                AudioManager.PlayEffectAudio("win", false, false);

                // The level index goes up before the save calls, so the next startGameView shows
                // the next level.
                Util.Singleton<GameManager>.Instance.m_UserInfo.m_missInd++;
                Util.Singleton<GameManager>.Instance.OnPause();
                

                if (m_scoreVal > Util.Singleton<GameManager>.Instance.m_UserInfo.m_hightSrc)
                {
                    Util.Singleton<GameManager>.Instance.m_UserInfo.m_hightSrc = m_scoreVal;
                    Util.Singleton<GameManager>.Instance.OnPause();
                }

                m_WinView.gameObject.SetActive(true);
                m_WinView.showEf();


                // OnPause, called more than once in this path, saves the progress.
                Util.Singleton<GameManager>.Instance.OnPause();

                // 结束摄像机动作
                Sequence mySequence = DOTween.Sequence();
                // All three camera tweens are inserted at time 0, so they run together over 0.8 s:
                // 5 units up, 20 units back, and the rotation leveled.
                mySequence.Insert(0.0f, m_Camera.transform.DOLocalMoveY(m_Camera.transform.localPosition.y + 5.0f, 0.8f));
                mySequence.Insert(0.0f, m_Camera.transform.DOLocalMoveZ(m_Camera.transform.localPosition.z - 20, 0.8f));
                mySequence.Insert(0.0f, m_Camera.transform.DOLocalRotate(Vector3.zero, 0.8f, RotateMode.Fast));

                Sequence  mySequence2 = DOTween.Sequence();

                // One full turn every 20 s at linear speed. SetLoops(-1) repeats it until
                // initGameView pauses it through m_cameraEff.
                mySequence2.Append(m_cameraBg.DORotate(new Vector3(0, 360, 0), 20, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
                mySequence2.SetEase(Ease.Linear);
                mySequence2.SetLoops(-1);

                m_cameraEff = mySequence2;


                // The effect is placed at the trap root's origin at double scale.
                GameObject blast = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/fx/presentblast"));
                blast.transform.SetParent(m_trapBg);
                blast.transform.localPosition = Vector3.zero;
                blast.transform.localScale = new Vector3(2, 2, 2);
            }
        }
        else
        {
            if (m_isEnd)
            {
                return;
            }
            m_isEnd = true;

            m_FailView.showView();
        }

        // Hides the shoot button for both outcomes; the early returns above skip this line.
        m_btn.gameObject.SetActive(false);

    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount and the GetChild indices stay
    /// valid through the loop, but the children stay in the hierarchy until then.
    /// </summary>
    void removeAllChild(Transform tran)
    {
        int childCount = tran.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (tran.GetChild(i) != null)
            {
                GameObject.Destroy(tran.GetChild(i).gameObject);
            }
        }
    }


    void addTrapGroup(string ind, bool isDelay = true)
    {
        removeAllChild(m_trapBg);
        m_trapAddStr = ind;
        doAdd();
    }
    

    /// <summary>
    /// Creates the trap group from its prefab, places it 10 units below m_trapBg's origin, fills it
    /// with addTrap, and keeps its TrapGroupView for startGameView's floor count and intro
    /// callback.
    /// </summary>
    void doAdd()
    {
        GameObject trapGroup = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/MainGame/TrapGroup_a2"));
        trapGroup.transform.SetParent(m_trapBg);
        trapGroup.transform.localPosition = new Vector3(0, -10.0f, 0);
        trapGroup.transform.localScale = Vector3.one;

        trapGroup.GetComponent<TrapGroupView>().addTrap();
        m_TrapGroupView = trapGroup.GetComponent<TrapGroupView>();
    }


    void addBall()
    {
        // 数量

        if (Util.Singleton<GameManager>.Instance.m_ballNum <= 0)
        {
            // With no balls left, a fill bar runs for three seconds before gameFail. Lowering the
            // count here takes it below zero, and clickShot then ignores taps.
            m_ballNumTxt.gameObject.SetActive(false);
            m_timeBg.gameObject.SetActive(true);
            m_timeSp.fillAmount = 0.0f;
            m_timeSp.DOFillAmount(1.0f, 3.0f);

            Invoke("gameFail", 3.0f);
            Util.Singleton<GameManager>.Instance.m_ballNum--;
            return;
        }

        int colorInd = Util.Singleton<GameManager>.Instance.getColorInd();
        GameObject ball = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/Ball/bullet_01"));

        ball.transform.SetParent(m_ballBg);
        ball.transform.localPosition = Vector3.zero;
        ball.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        ball.GetComponentInChildren<BallView>().setColor(colorInd);

        ball.transform.DOScale(1.0f, 0.2f).SetEase(Ease.Linear);

        // The slider and level markers take the color of the new ball.
        changeColor(colorInd);

        // The label counts the ball just readied, and then one ball is taken unless continuous
        // shooting is on. Trace from 3: label 3 leaves 2, then label 2 and label 1, then 0 reaches
        // the countdown branch, so three balls can be fired.
        m_ballNumTxt.text = Util.Singleton<GameManager>.Instance.m_ballNum + "";
        if (!m_isConShoot)
        {
            Util.Singleton<GameManager>.Instance.m_ballNum--;
        }
        m_ballNow = ball;
        m_ballRd = null;
    }

    public void setFloors(int num,int trapNum)
    {
        m_floorTps.Clear();
        for(int i=0; i<num; i++)
        {
            m_floorTps.Add(true);
        }

        m_floorMaxs = num;
        m_floorFuls = num;

        m_trapNums = trapNum;

        // Example: 130 traps give a denominator of 100.
        m_trapNumMax = trapNum -30;

    }

    

    /// <summary>
    /// Indexes 0 to 5 each load their own sprites for the slider background, fill and indicator and
    /// the three level markers; any other index keeps the current sprites.
    /// </summary>
    public void changeColor(int ind)
    {
        if (ind == 0)
        {
            m_SliderBg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/lan_jindu1");
            m_SliderFg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/lan_jindu2");

            m_lastLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/lan_xiao");
            m_nowLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/lan_da");
            m_nextLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/lan_xiao");

            m_SliderTc.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/lan_jindu_zhishi");
        }
        else if (ind == 1)
        {
            m_SliderBg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/hong_jindu1");
            m_SliderFg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/hong_jindu2");

            m_lastLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/hong_xiao");
            m_nowLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/hong_da");
            m_nextLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/hong_xiao");

            m_SliderTc.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/hong_jindu_zhishi");
        }
        else if (ind == 2)
        {
            m_SliderBg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/qing_jindu1");
            m_SliderFg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/qing_jindu2");

            m_lastLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/qing_xiao");
            m_nowLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/qing_da");
            m_nextLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/qing_xiao");

            m_SliderTc.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/qing_jindu_tishi");
        }
        else if (ind == 3)
        {
            m_SliderBg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/huang_jindu1");
            m_SliderFg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/huang_jidnu2");

            m_lastLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/huang_xiao");
            m_nowLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/huang_da");
            m_nextLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/huang_xiao");

            m_SliderTc.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/huang_jindu_tishi");
        }
        else if (ind == 4)
        {
            m_SliderBg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/fen_jindu1");
            m_SliderFg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/fen_jindu2");

            m_lastLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/fen_xiao");
            m_nowLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/fen_da");
            m_nextLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/fen_xiao");

            m_SliderTc.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/fen_jindu_tishi");
        }
        else if (ind == 5)
        {
            m_SliderBg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/zi_jindu1");
            m_SliderFg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/zi_jindu2");

            m_lastLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/zi_xiao");
            m_nowLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/zi_da");
            m_nextLvImg.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/zi_xiao");

            m_SliderTc.sprite = ResourcesLoad.Load<Sprite>("Texture/Ui/Game/zi_jindu_tishi");
        }
    }

    public void breakFloor(int ind)
    {
        // An index outside the list set by setFloors throws ArgumentOutOfRangeException.
        if (m_floorTps[ind])
        {
            m_floorTps[ind] = false;
            m_floorFuls--;
        }
    }

    
    public void breakTrap()
    {
        if (m_isEnd)
        {
            return;
        }

        m_trapNums--;
        // Example with 130 traps and a denominator of 100: the first break leaves 129, so progress
        // is 1 - 99/100 = 0.01 and the label reads 1%; at 30 left, progress is 1.0.
        float progress = 1 - (m_trapNums - 30) * 1.0f / m_trapNumMax;
        m_Slider.DOValue(progress,  0.5f);

        // The cast cuts off the fraction, so 0.999 shows 99%.
        int percent = (int)(progress*100);
        m_SliderTxt.text = percent + "%";

        // The win fires once 30 traps remain, as the bar reaches 100%, so the last 30 never need
        // to be destroyed. m_isEnd stops any later breaks from moving the bar again.
        if (m_trapNums <= 30)
        {
            endGameView(true);
        }
    }

    void Update()
    {
        if (m_isConShoot)
        {
            // The fill goes from 1 to 0 over ten seconds, so multiplying by 10 gives the seconds
            // left; a fill of 0.45 reads "4.5s".
            m_rEndTImeTxt.text = (m_rEndImg.fillAmount * 10.0f).ToString("F1") + "s";
        }

        // Unity reports the Android back button as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            clickBack();
        }
    }

    public string getBallId()
    { 
        // Same prefab path that addBall loads.
        return "Prefab/Ball/bullet_01";
    }

    public GameObject getBallObj()
    {
        return m_ballNow;
    }


    public void clickConTool()
    {
        // On success, one stored tool is spent and continuous shooting runs for ten seconds.
        if (Util.Singleton<GameManager>.Instance.AddTools(1, -1))
        {

            m_isConShoot = true;
            ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "无限弹药免费");

            // Cancelling first makes a second use restart the full ten seconds, rather than ending
            // when the first timer fires.
            CancelInvoke("ReEndStop");
            Invoke("ReEndStop", 10.0f);

            m_rEndImg.gameObject.SetActive(true);
            m_rEndImg.fillAmount = 1.0f;
            m_rEndImg.DOFillAmount(0.0f, 10.0f).SetEase(Ease.Linear);
        }
        else
        {
            // With no tool, a rewarded ad is shown. Only the first callback grants the effect; the
            // other two do nothing.
            ControlsBase<AdControl>.Instance.ShowRwAd("3", delegate () {

                //设置无限子弹
                m_isConShoot = true;
                ControlsBase<AndroidControl>.Instance.CallAndroidUseToolsFunc("UseTools", "无限弹药激励");

                CancelInvoke("ReEndStop");
                Invoke("ReEndStop", 10.0f);

                m_rEndImg.gameObject.SetActive(true);
                m_rEndImg.fillAmount = 1.0f;
                m_rEndImg.DOFillAmount(0.0f, 10.0f).SetEase(Ease.Linear);
            },delegate () {
                ;

            }, delegate () {

                ;
            });
            
        }

       
    }

    private void ReEndStop()
    {
        m_isConShoot = false;
        m_rEndImg.gameObject.SetActive(false);
    }

    
    public void clickShot()
    {
        //发射    
        if (Util.Singleton<GameManager>.Instance.m_ballNum < 0)
        {
            return;
        }

        int screenWidth = Screen.width;//可根据实际情况赋值，如果是简单判断，赋值为手机屏幕宽度或画布宽度亦可
        int screenHeight = Screen.height;
        Vector3 mousePosition = Input.mousePosition;
        // Offsets from the screen center; screenWidth / 2 uses integer division.
        float x = (mousePosition.x - screenWidth / 2);
        float y = (mousePosition.y - screenHeight / 2);

        // Normalized to the half screen: the right edge gives forceX 20 and the left edge -20; the
        // top edge gives forceY 30.
        float forceX = x / (screenWidth/2.0f) *20.0f;
        // 速度6
        float forceY = y / (screenHeight/2.0f) * 30.0f;

        GameObject ball = getBallObj();
        ball.transform.rotation = Quaternion.identity;
        ball.GetComponentsInChildren<Rigidbody>()[0].useGravity = true;
        // A tap at the center gives (0, 4080, 33000) and one at the right edge gives x = 12000.
        // The vector goes through this view's transform and is then applied relative to the ball's
        // rigidbody.
        ball.GetComponentsInChildren<Rigidbody>()[0].AddRelativeForce(transform.TransformDirection(new Vector3((0.0f + forceX) * 600.0f, (6.0f + forceY) * 680.0f, 33000.0f)));

        // Moving the fired ball under m_ballRunBg before addBall leaves only the waiting ball in
        // m_ballBg and lets m_ballNow point to the new one.
        m_ballNow.transform.SetParent(m_ballRunBg);

        addBall();

        AudioManager.PlayEffectAudio("shoot", false, false);


    }

    void gameFail()
    {
        // Checks again when the three seconds are up: a revive makes the count positive, and a win
        // sets m_isEnd; either one stops the loss.
        if (Util.Singleton<GameManager>.Instance.m_ballNum <= 0)
        {
            if (!m_isEnd)
            {
                m_timeBg.gameObject.SetActive(false);
                endGameView(false);
            }
        }
    }

    public void clickBack()
    {
        // 移动摄像机

        removeAllChild(m_trapBg);
        // Clears the traps and all balls, so a return to the menu leaves nothing running in the
        // scene.
        removeAllChild(m_ballBg);
        removeAllChild(m_ballRunBg);

        m_Camera.transform.localPosition = new Vector3(0, 1, -10);

        // Disabling this object triggers OnDisable, which stops the ad check.
        this.gameObject.SetActive(false);

        MainMenuView.m_this.initView();

        MainMenuView.m_this.m_LoadingView.showView();
    }


    // 点击屏幕
    public void onTouchEnter()
    {
        m_touchSPos = Input.mousePosition;

        m_isMove = false;
        m_rotaVal = m_cameraBg.localRotation.eulerAngles.y;
        // Pausing m_cameraBg's tweens, such as the win spin, hands rotation over to the drag.
        m_cameraBg.DOPause();
    }

    public void onTouchMove()
    {
        Vector3 touchPos = Input.mousePosition;
        Vector3 disV = touchPos - m_touchSPos;

        if (!m_isMove)
        {
            // Compares the squared horizontal distance with 20 squared. Only a sideways move of
            // more than 20 pixels counts; vertical motion is ignored.
            if (disV.x * disV.x > 20*20)
            {
                m_isMove = true;

            }
            else
            {
                return;
            }
           
        }
            
        float moveX = disV.x;

        // 720 pixels of drag make a full turn; a 180-pixel drag turns the scene 90 degrees from
        // the saved yaw.
        float turn = moveX / 720 * 360;

        m_cameraBg.localRotation = Quaternion.Euler(0, m_rotaVal + turn, 0);
    }

    public void onTouchClick()
    {
        // A touch that became a drag ends without firing.
        if (m_isMove)
        {
            return;
        }

        clickShot();
    }

    public void onTouchExit()
    {
        ;
    }


    /// <summary>
    /// Ends a score burst, so the next addScore shows its point at once.
    /// </summary>
    public void addEnd()
    {
        m_isAddTxt = false;
        m_AddTxtTimes = 0;
    }
    private void addTxtS()
    {
        m_scoreVal += 1;


        m_missscoreTxt.text = m_scoreVal +"";
        
        // Kills the running pulse before starting a new one.
        if(m_txtSeq != null)
        {
            // The previous pulse is killed, so the text does not keep growing from repeated scale
            // tweens.
            m_txtSeq.Kill();
            m_missscoreTxt.transform.DOPause();
        }

        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(m_missscoreTxt.transform.DOScale(1.3f, 0.1f));
        mySequence.Append(m_missscoreTxt.transform.DOScale(1.0f, 0.1f));

        m_txtSeq = mySequence;

        GameObject scoreEff = GameObject.Instantiate(ResourcesLoad.Load<GameObject>("Prefab/scoreEff"));
        scoreEff.transform.SetParent(m_missscoreTxtBg);


        // The popup lands between about -100 and 100 on x and between 0 and 30 on y, relative to
        // m_missscoreTxtBg.
        int offsetX = (int)(Random.value * 200) - 100;
        int offsetY = (int)(Random.value * 30);

        scoreEff.transform.localPosition = new Vector3(offsetX, offsetY, 0);
        scoreEff.transform.localScale = Vector3.one;
        scoreEff.transform.localEulerAngles = Vector3.zero;

        scoreEff.GetComponent<ScoreTxtView>().showView(1);


    }

    public void addScore(int tp)
    {
        
        // Example: three calls in one burst. The first shows at once; the next two are queued at
        // 0.05 s and 0.10 s. Each call restarts the one-second addEnd timer, which ends the burst.
        if (m_isAddTxt)
        {
            m_AddTxtTimes += 0.05f;
            Invoke("addTxtS", m_AddTxtTimes);
            CancelInvoke("addEnd");
            Invoke("addEnd", 1.0f);
           
        }
        else
        {
            m_isAddTxt = true;

            addTxtS();
        }
    }

}
