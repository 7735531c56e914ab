/*
 * Drives single levels through Play's text commands and checks the shown block. It covers the
 * intro sweep that lifts the camera and activates floors, turning by drag, shooting by tap,
 * breaking a same-colour group, clearing a floor, the ad-granted unlimited ammo and pausing. Each
 * test starts its own process in a fresh temporary folder, so no saved state carries over between
 * tests.
 */
using System.Globalization;
using System.Linq;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Sprite name stems in the same order as the colour letters "brcypv", so one index picks the
    /// sprite for the loaded ball.
    /// </summary>
    static readonly string[] s_sprites = { "lan", "hong", "qing", "huang", "fen", "zi" };

    [Fact]
    public void startingALevelShowsItAndActivatesTheTopEightFloors()
    {
        using Play p = new Play();
        p.run("click start");
        string s = p.show();
        Assert.Equal("game", Play.value(s, "panels"));
        Assert.DoesNotContain("text last level", s);
        Assert.Contains("text level: 1\ntext next level: 2\ntext balls: 20\n", s);
        // The level, next-level and progress-bar sprites all use the loaded ball's stem; e.g.
        // letter 'r' is at index 1 and gives hong_da, hong_xiao and hong_jindu1.
        string colour = s_sprites["brcypv".IndexOf(Play.ball(s))];
        Assert.Contains("level=" + colour + "_da next-level=" + colour + "_xiao progress-back=" + colour + "_jindu1", s);
        Assert.Equal("height 7.0, tower angle 0", Play.value(s, "camera"));
        // Before the sweep no floor has a lowercase letter, the mark of an active floor.
        Assert.DoesNotContain(Play.floors(s), f => f.Any(char.IsLower));
        p.run("wait 1.2");
        s = p.show();
        Assert.Equal("height 14.2, tower angle 0", Play.value(s, "camera"));
        // Floor index 0 is the bottom; after the 1.2 s sweep the camera has risen from 7.0 to
        // 14.2, floors 2 to 9 are all lowercase and the two lowest stay inactive.
        Assert.Equal(new[] { false, false, true, true, true, true, true, true, true, true }, Play.floors(s).Select(f => f.All(char.IsLower)));
    }

    [Fact]
    public void draggingTurnsTheTowerWithoutShooting()
    {
        using Play p = new Play();
        p.start();
        p.run("drag 180");
        string s = p.show();
        // A drag of 180 sets the tower angle to 90, and only the launcher's ball exists: 19 left,
        // none flying.
        Assert.Equal("height 14.2, tower angle 90", Play.value(s, "camera"));
        Assert.EndsWith("left 19, flying 0", Play.value(s, "ball"));
    }

    [Fact]
    public void tappingShootsAndLoadsTheNextBall()
    {
        using Play p = new Play();
        p.start();
        p.run("tap 500 900");
        string s = p.show();
        // One tap launches a ball and loads the next, so left drops from 19 to 18, the ball
        // counter shows 19 and the shoot sound plays.
        Assert.EndsWith("left 18, flying 1", Play.value(s, "ball"));
        Assert.Equal("19", Play.value(s, "text balls"));
        Assert.Equal("shoot", Play.value(s, "sounds"));
    }

    [Fact]
    public void aBallBreaksOnlyTheGroupOfItsColour()
    {
        using Play p = new Play();
        string s = p.start();
        char colour = Play.ball(s);
        // A hit on a tile of another colour must leave the tower unbroken.
        p.run("tap 360 640", "hit " + Play.tile(s, colour, false));
        Assert.Equal(0, Play.count(p.show(), 'x'));
        string hit = Play.tile(s, colour);
        p.run("hit " + hit);
        string after = p.show();
        // The hit tile turns to x at once, before the rest of its group breaks.
        Assert.Equal('x', Play.floors(after)[int.Parse(hit.Split(' ')[0])][int.Parse(hit.Split(' ')[1])]);
        Assert.Equal("+1", Play.value(after, "text scoreEff"));
        Assert.Contains("vibrate(50)", after);
        // After a second the whole group is broken and the score counts each broken tile; the
        // slider is broken over 130 with two decimals, e.g. 13 tiles give 0.10.
        p.run("wait 1");
        after = p.show();
        int broken = Play.count(after, 'x');
        Assert.Equal(broken.ToString(), Play.value(after, "text score"));
        Assert.Equal((broken / 130f).ToString("0.00", CultureInfo.InvariantCulture), Play.value(after, "slider"));
        // Every tile that turned to x held the ball's colour before the shot.
        Assert.All(Enumerable.Range(0, 10).SelectMany(f => Enumerable.Range(0, 16).Where(i => Play.floors(after)[f][i] == 'x').Select(i => Play.floors(s)[f][i])), c => Assert.Equal(colour, c));
    }

    [Fact]
    public void clearingAFloorActivatesTheNextAndLowersTheCamera()
    {
        using Play p = new Play();
        p.start();
        // Landing all 16 tiles of floor 9 is 16 of 130, about 12.3%, shown as 12%; it activates
        // floor 1 and lowers the camera from 14.2 to 10.6.
        p.run(Play.many("ground", 9, 16).ToArray());
        p.run("wait 1.5");
        string s = p.show();
        Assert.Equal("12%", Play.value(s, "text percent"));
        Assert.True(Play.floors(s)[1].All(char.IsLower));
        Assert.StartsWith("height 10.6", Play.value(s, "camera"));
    }

    [Fact]
    public void unlimitedAmmoFromAnAdShootsWithoutUsingBallsForTenSeconds()
    {
        using Play p = new Play();
        p.run("click start");
        // The tool stays disabled during the intro sweep and turns on with an ad logo once the
        // sweep ends.
        Assert.Equal("disabled", Play.value(p.show(), "tool"));
        p.run("wait 1.2");
        Assert.Equal("enabled, ad logo", Play.value(p.show(), "tool"));
        p.run("click tool", "tap 360 640", "tap 360 640");
        string s = p.show();
        // The click asks the host for rewarded ad 3 and reports the tool use; while the ammo timer
        // runs, two taps fly without spending balls, so left stays at 19.
        Assert.Equal("showRwAd(3) UseTools(无限弹药激励)", Play.value(s, "android"));
        Assert.Contains("m_tool1Nums=0", s);
        Assert.EndsWith("left 19, flying 2", Play.value(s, "ball"));
        Assert.Matches("^9\\.[89]s$", Play.value(s, "text ammo time"));
        // Once the ten seconds pass the timer is gone and the next tap takes a ball again.
        p.run("wait 10", "tap 360 640");
        s = p.show();
        Assert.DoesNotContain("timer ammo", s);
        Assert.EndsWith("left 18, flying 3", Play.value(s, "ball"));
    }

    [Fact]
    public void pausePanelStopsGameTimeUntilClosed()
    {
        using Play p = new Play();
        // While the sys panel is open, two seconds of waiting leave the camera at its start
        // height; after resuming, the full 1.2 s sweep still has to run.
        p.run("click start", "click pause", "wait 2");
        string s = p.show();
        Assert.Equal("game sys", Play.value(s, "panels"));
        Assert.StartsWith("height 7.0", Play.value(s, "camera"));
        p.run("click resume", "wait 1.2");
        s = p.show();
        Assert.Equal("game", Play.value(s, "panels"));
        Assert.StartsWith("height 14.2", Play.value(s, "camera"));
    }
}
