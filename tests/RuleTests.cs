/*
 * Checks the tower rules. Inactive floors cannot be broken, and a floor is done only when all 16
 * of its tiles have landed or fallen. The camera steps down one floor at a time until it stops at
 * 7.0, and the win comes with the 130th tile gone.
 */
using System.Linq;
using Xunit;

public class RuleTests
{
    [Fact]
    public void aBallBreaksNothingOnAFloorNotYetActivated()
    {
        using Play p = new Play();
        string s = p.start();
        // Shoots until the loaded colour appears in uppercase, not yet active, on floor 1; each
        // tap loads the next ball.
        while (!Play.floors(s)[1].Contains(char.ToUpper(Play.ball(s))))
        {
            p.run("tap 360 640");
            s = p.show();
        }
        // Hitting that inactive tile breaks nothing and leaves the score at 0.
        p.run("tap 360 640", "hit 1 " + Play.floors(s)[1].IndexOf(char.ToUpper(Play.ball(s))));
        string after = p.show();
        Assert.Equal(0, Play.count(after, 'x'));
        Assert.Equal("0", Play.value(after, "text score"));
    }

    [Fact]
    public void aFloorIsDoneOnceAllItsTilesAreGoneAndTheCameraStopsAtTheBottom()
    {
        using Play p = new Play();
        p.start();
        // Landing 15 of floor 9's 16 tiles does not finish it: floor 1 stays inactive and the
        // camera stays at 14.2.
        p.run(Play.many("ground", 9, 15).ToArray());
        p.run("wait 1.5");
        string s = p.show();
        Assert.True(Play.floors(s)[1].All(char.IsUpper));
        Assert.StartsWith("height 14.2", Play.value(s, "camera"));
        // The last tile falling finishes floor 9, activates floor 1 and moves the camera down 3.6
        // to 10.6.
        p.run("fall 9 15", "wait 3");
        s = p.show();
        Assert.True(Play.floors(s)[1].All(char.IsLower));
        Assert.True(Play.floors(s)[0].All(char.IsUpper));
        Assert.StartsWith("height 10.6", Play.value(s, "camera"));
        p.run(Play.many("fall", 8, 16).ToArray());
        p.run("wait 1.5");
        Assert.StartsWith("height 7.0", Play.value(p.show(), "camera"));
        // After floor 8 the camera is at 7.0; finishing floor 7 activates floor 0 but the camera
        // stays there.
        p.run(Play.many("fall", 7, 16).ToArray());
        p.run("wait 1.5");
        s = p.show();
        Assert.True(Play.floors(s)[0].All(char.IsLower));
        Assert.StartsWith("height 7.0", Play.value(s, "camera"));
    }

    [Fact]
    public void progressRunsOverTheTilesAboveThirtyAndTheWinComesAtThirty()
    {
        using Play p = new Play();
        p.start();
        // many gives 65 moves from floor 9 down to tile 0 of floor 5 (n / 16 picks the floor, n %
        // 16 the tile), and 65 / 130 gives slider 0.50 and 50%.
        p.run(Play.many("ground", 9, 65).ToArray());
        p.run("wait 0.6");
        string s = p.show();
        Assert.Equal("0.50", Play.value(s, "slider"));
        Assert.Equal("50%", Play.value(s, "text percent"));
        // With 129 tiles gone play goes on; the 130th brings the win panel.
        p.run(Play.many("ground", 9, 129).Skip(65).ToArray());
        s = p.show();
        Assert.Equal("game", Play.value(s, "panels"));
        Assert.Equal(129, Play.count(s, 'x'));
        p.run(Play.many("ground", 9, 130).Skip(129).ToArray());
        Assert.Equal("game win", Play.value(p.show(), "panels"));
    }
}
