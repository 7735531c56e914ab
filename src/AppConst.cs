using UnityEngine;

public class AppConst
{
    // lan, hong, qing, huang, fen, zi: the order of MainGameView.changeColor's sprites
    public static Color[] m_STrapColors = new Color[]
    {
        new Color(0.2f, 0.4f, 1.0f),
        new Color(1.0f, 0.2f, 0.2f),
        new Color(0.2f, 0.9f, 0.9f),
        new Color(1.0f, 0.9f, 0.2f),
        new Color(1.0f, 0.5f, 0.8f),
        new Color(0.6f, 0.3f, 0.9f)
    };
}
