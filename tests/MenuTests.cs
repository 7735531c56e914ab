/*
 * Checks the menu and the settings kept between runs: the opening menu, the settings panel's
 * vibration and sound toggles with their sprites and saved states, and the back key's two steps.
 * It also checks that settings, level and best score reload when a second process starts in the
 * first one's folder.
 */
using System.Linq;
using Xunit;

public class MenuTests
{
    [Fact]
    public void opensOnTheMenuWithATower()
    {
        using Play p = new Play();
        string s = p.show();
        Assert.Equal("menu", Play.value(s, "panels"));
        // A fresh folder starts with best score 0 and background music playing.
        Assert.Contains("text best: Highest Score: 0\n", s);
        Assert.Equal("bgm", Play.value(s, "music"));
        Assert.StartsWith("10 floors", Play.value(s, "tower"));
    }

    [Fact]
    public void settingsButtonsToggleWithTheSavedSprites()
    {
        using Play p = new Play();
        p.run("click sys");
        string s = p.show();
        // The sys button toggles the shake and sound panels together; the _o sprites show both
        // settings on.
        Assert.Equal("menu shake sound", Play.value(s, "panels"));
        Assert.Contains("shake=btn_zhendong_o sound=btn_music_o ", s);
        p.run("click sys");
        Assert.Equal("menu", Play.value(p.show(), "panels"));
    }

    [Fact]
    public void vibrationOffIsSavedAndStopsTheShock()
    {
        using Play p = new Play();
        p.run("click sys", "click shake");
        string s = p.show();
        Assert.Contains("shake=btn_zhendong ", s);
        // Turning vibration off is written to the saved data as YaoState=0.
        Assert.Contains("YaoState=0", s);
        s = p.start();
        p.run("tap 360 640", "hit " + Play.tile(s, Play.ball(s)));
        s = p.show();
        // Breaking a group still works with vibration off, but no vibrate call is made.
        Assert.InRange(Play.count(s, 'x'), 1, 16);
        Assert.DoesNotContain("vibrate", s);
        // Back on the menu, one more click on shake restores the _o sprite.
        p.run("key escape", "click shake");
        Assert.Contains("shake=btn_zhendong_o ", p.show());
    }

    [Fact]
    public void soundOffStopsMusicAndEffectsUntilOn()
    {
        using Play p = new Play();
        p.run("click sys", "click sound");
        string s = p.show();
        // Sound off stops the music, shows the _d sprite and saves SoundState=0; even in a level
        // with a shot and waiting, no sound effect is listed.
        Assert.Equal("none", Play.value(s, "music"));
        Assert.Contains("sound=btn_music_d ", s);
        Assert.Contains("SoundState=0", s);
        p.run("click start", "tap 360 640", "wait 3.5");
        s = p.show();
        Assert.Contains("sounds: \n", s);
        Assert.Equal("none", Play.value(s, "music"));
        // Switching sound on again from the menu restarts bgm and saves SoundState=1.
        p.run("key escape", "click sound");
        s = p.show();
        Assert.Equal("bgm", Play.value(s, "music"));
        Assert.Contains("SoundState=1", s);
    }

    [Fact]
    public void backKeyLeavesTheLevelThenGoesToAndroid()
    {
        using Play p = new Play();
        p.start();
        p.run("key escape");
        string s = p.show();
        // The first back key in a level returns to the menu through the loading panel without
        // reaching the host; a second one on the menu calls doback.
        Assert.Equal("menu loading", Play.value(s, "panels"));
        Assert.DoesNotContain("doback", s);
        p.run("key escape");
        Assert.Equal("doback()", Play.value(p.show(), "android"));
    }

    [Fact]
    public void settingsLevelAndBestScoreSurviveARestart()
    {
        using Play first = new Play();
        // The first process turns sound and shake off and wins level 1; the second reuses its
        // folder, so it must read those settings, a nonzero best score and level 2 from the saved
        // data.
        first.run("click sys", "click sound", "click shake");
        first.win();
        using Play p = new Play(first.m_dir);
        string s = p.show();
        Assert.Matches("Highest Score: [1-9]", s);
        Assert.Equal("none", Play.value(s, "music"));
        p.run("click sys", "click start");
        s = p.show();
        Assert.Contains("shake=btn_zhendong sound=btn_music_d ", s);
        Assert.Equal("2", Play.value(s, "text level"));
    }
}
