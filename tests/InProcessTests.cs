/*
 * Plays the shared Game fixture with the same text moves while reading and destroying its objects
 * directly. xUnit builds one Game for the class and hands it to every test, so screens and objects
 * left by one test remain for the next.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game in this test process, for what the moves cannot reach: a view destroyed, a popup's own values.
public class InProcessTests : IClassFixture<Game>
{
    Game m_game;

    public InProcessTests(Game game)
    {
        m_game = game;
    }

    [Fact]
    public void freeDiamondTipFollowsItsEventsUntilDestroyed()
    {
        GameObject tips = m_game.m_menu.m_PublicView.m_dtips.gameObject;
        m_game.move("event Diamond_FreeTipsShow");
        Assert.True(tips.activeSelf);
        m_game.move("event Diamond_FreeTipsHide");
        Assert.False(tips.activeSelf);
        Object.Destroy(m_game.m_menu.m_PublicView.gameObject);
        // Destroy takes effect only at the end of a frame, so a wait must pass before the event
        // meets the view gone.
        m_game.move("wait 0.1");
        m_game.move("event Diamond_FreeTipsShow");
        Assert.False(tips.activeSelf);
    }

    [Fact]
    public void scorePopupRisesAndFadesFromAFifthOfASecondThenGoes()
    {
        m_game.move("click start");
        m_game.move("wait 1.2");
        string s = m_game.show();
        m_game.move("tap 360 640");
        m_game.move("hit " + Play.tile(s, Play.ball(s)));
        Transform popup = m_game.m_game.m_missscoreTxtBg.GetChild(0);
        float y = popup.localPosition.y;
        m_game.move("wait 0.1");
        Assert.Equal(y, popup.localPosition.y);
        Assert.Equal(1, popup.GetComponent<Text>().color.a);
        m_game.move("wait 0.6");
        Assert.InRange(popup.localPosition.y - y, 10, 49);
        Assert.InRange(popup.GetComponent<Text>().color.a, 0.01f, 0.9f);
        m_game.move("wait 0.5");
        // Object's overloaded equality makes the popup equal null once it is destroyed, though the
        // reference is still held.
        Assert.True(popup == null);
    }
}
