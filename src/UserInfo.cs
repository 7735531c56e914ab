/// <summary>
/// Plain holder of the settings and progress that GameManager loads and saves.
/// </summary>
public class UserInfo
{
    public bool SoundState;
    // 震动
    public bool YaoState;
    public int m_hightSrc;
    public int m_missInd;
    public int m_tool1Nums;
}
