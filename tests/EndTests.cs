/*
 * Plays level 1 to its end through Play, a disposable session that takes text moves (taps, clicks,
 * waits) and reports the game as a state string. It then checks what each ending leads to: the win
 * panel with its saved best score, the next and reward buttons with their ad calls and tool ammo,
 * and the countdown into the fail panel, revive and the return to the menu.
 */
using System.Globalization;
using System.Linq;
using Xunit;

public class EndTests
{
    // Every ball of level 1 shot.
    static void shootAll(Play p)
    {
        // 360 640 is the centre of Screen's default 720 by 1280, and twenty taps are counted on to
        // use up the balls.
        p.start();
        p.run(Enumerable.Repeat("tap 360 640", 20).ToArray());
    }

    [Fact]
    public void winningShowsTheBestScoreAndSavesTheNextLevel()
    {
        using Play p = new Play();
        string s = p.win();
        string score = Play.value(s, "text score");
        Assert.Equal("game win", Play.value(s, "panels"));
        Assert.Equal("Highest Score: " + score, Play.value(s, "text win best"));
        // The best score saved must equal the score shown, and m_missInd must read 2, the level
        // that follows.
        Assert.Contains("m_hightSrc=" + score + " m_missInd=2", s);
        // The second piece of the camera entry, split at spaces and commas and parsed with the
        // invariant culture, must lie between 12 and 19.2.
        Assert.InRange(float.Parse(Play.value(s, "camera").Split(' ', ',')[1], CultureInfo.InvariantCulture), 12, 19.2f);
        p.run("wait 1");
        // The camera entry must change a second after the win, so the camera is still moving.
        Assert.NotEqual(Play.value(s, "camera"), Play.value(p.show(), "camera"));
    }

    [Fact]
    public void nextShowsAnAdAndStartsATallerLevel()
    {
        using Play p = new Play();
        p.win();
        p.run("click next", "wait 0.2");
        string s = p.show();
        // Here UseTools comes before showIntAd; the reward path below puts its ad call first.
        Assert.Equal("UseTools(胜利插屏) showIntAd(4)", Play.value(s, "android"));
        Assert.Equal("game loading", Play.value(s, "panels"));
        Assert.Equal("2", Play.value(s, "text level"));
        Assert.StartsWith("12 floors", Play.value(s, "tower"));
        p.run("wait 1.2");
        Assert.Equal("game", Play.value(p.show(), "panels"));
    }

    [Fact]
    public void rewardSavesAnAmmoUseThatTheToolSpends()
    {
        using Play p = new Play();
        p.win();
        p.run("click reward", "wait 0.2");
        string s = p.show();
        Assert.Equal("showRwAd(3) UseTools(胜利奖励)", Play.value(s, "android"));
        Assert.Contains("m_tool1Nums=1", s);
        Assert.Equal("2", Play.value(s, "text level"));
        Assert.Equal("enabled, count 1", Play.value(s, "tool"));
        p.run("click tool");
        s = p.show();
        // Only the tool's call is expected now, so each show reports just the calls made since the
        // previous one.
        Assert.Equal("UseTools(无限弹药免费)", Play.value(s, "android"));
        Assert.Contains("m_tool1Nums=0", s);
        Assert.Equal("disabled", Play.value(s, "tool"));
    }

    [Fact]
    public void runningOutOfBallsCountsDownToTheFailPanel()
    {
        using Play p = new Play();
        shootAll(p);
        p.run("wait 1.5");
        // The state is read and dropped here, so the sounds entry that is later asserted empty
        // covers only the tap and waits that follow.
        p.show();
        p.run("tap 360 640", "wait 1.4");
        string s = p.show();
        Assert.Equal("game", Play.value(s, "panels"));
        Assert.Contains("timer countdown fill: ", s);
        Assert.Equal("", Play.value(s, "sounds"));
        p.run("wait 0.2");
        s = p.show();
        Assert.Equal("game fail", Play.value(s, "panels"));
        Assert.Equal("lose", Play.value(s, "sounds").Split(' ').Last());
        p.run("wait 4.4");
        s = p.show();
        Assert.Equal("game fail", Play.value(s, "panels"));
        // After 4.4 s on the fail panel the revive bar is nearly empty but not zero, and the 5 s
        // wait in the give-up test reaches the timeout.
        Assert.InRange(float.Parse(Play.value(s, "timer revive bar"), CultureInfo.InvariantCulture), 0.001f, 0.1f);
    }

    [Fact]
    public void reviveGivesThreeBallsAndCancelsTheTimeout()
    {
        using Play p = new Play();
        shootAll(p);
        p.run("wait 3.5", "click revive");
        string s = p.show();
        Assert.Equal("showRwAd(3) UseTools(复活)", Play.value(s, "android"));
        Assert.Equal("game", Play.value(s, "panels"));
        Assert.Equal("3", Play.value(s, "text balls"));
        // Six seconds is longer than the 5 s wait that ends a fail panel below, so the game panel
        // still showing means the timeout was cancelled.
        p.run("wait 6");
        Assert.Equal("game", Play.value(p.show(), "panels"));
    }

    [Fact]
    public void givingUpOrTheTimeoutGoesBackToTheMenu()
    {
        foreach (string giveUp in new[] { "click close", "wait 5" })
        {
            using Play p = new Play();
            shootAll(p);
            p.run("wait 3.5", giveUp, "wait 0.2");
            string s = p.show();
            Assert.Equal("UseTools(失败插屏) showIntAd(4)", Play.value(s, "android"));
            Assert.Equal("menu loading", Play.value(s, "panels"));
            Assert.DoesNotContain(Play.floors(s), f => f.Any(char.IsLower) || f.Contains('x'));
            p.run("wait 1");
            Assert.Equal("menu", Play.value(p.show(), "panels"));
        }
    }
}
