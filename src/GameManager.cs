/*
 * Keeps the player's settings and progress, loading them from PlayerPrefs when created and writing
 * them all back in OnPause, and works out floor counts, ball counts and random colours for a
 * level.
 */
using UnityEngine;

public class GameManager
{
    public UserInfo m_UserInfo = new UserInfo();
    public int m_ballNum;

    public GameManager()
    {
        // Defaults when nothing is saved: sound and shake on, best score 0, level 1, no tools.
        m_UserInfo.SoundState = PlayerPrefs.GetInt("SoundState", 1) == 1;
        m_UserInfo.YaoState = PlayerPrefs.GetInt("YaoState", 1) == 1;
        m_UserInfo.m_hightSrc = PlayerPrefs.GetInt("m_hightSrc", 0);
        m_UserInfo.m_missInd = PlayerPrefs.GetInt("m_missInd", 1);
        m_UserInfo.m_tool1Nums = PlayerPrefs.GetInt("m_tool1Nums", 0);
    }

    // 保存
    public void OnPause()
    {
        PlayerPrefs.SetInt("SoundState", m_UserInfo.SoundState ? 1 : 0);
        PlayerPrefs.SetInt("YaoState", m_UserInfo.YaoState ? 1 : 0);
        PlayerPrefs.SetInt("m_hightSrc", m_UserInfo.m_hightSrc);
        PlayerPrefs.SetInt("m_missInd", m_UserInfo.m_missInd);
        PlayerPrefs.SetInt("m_tool1Nums", m_UserInfo.m_tool1Nums);
        PlayerPrefs.Save();
    }

    public void initGame()
    {
        MainMenuView.m_this.m_MainGameView.initGameView();
    }

    public void startGame()
    {
        // Two balls per floor: level 1 has 8 + 1 * 2 = 10 floors, so 20 balls.
        m_ballNum = getFloorNums(m_UserInfo.m_missInd) * 2;
    }

    // 复活
    public void reStartGame()
    {
        MainMenuView.m_this.m_MainGameView.saveGame();
    }

    public int getFloorNums(int lv)
    {
        return 8 + lv * 2;
    }

    public int getColorInd()
    {
        // The int Range excludes its upper bound, so this gives 0 to 5.
        return Random.Range(0, AppConst.m_STrapColors.Length);
    }

    public bool AddTools(int tp, int num)
    {
        // A change that would take the count below zero is refused and the count is left as is; an
        // accepted one is saved at once and the tool button refreshed.
        if (m_UserInfo.m_tool1Nums + num < 0)
        {
            return false;
        }
        m_UserInfo.m_tool1Nums += num;
        OnPause();
        MainMenuView.m_this.m_MainGameView.setBtnTp();
        return true;
    }
}
