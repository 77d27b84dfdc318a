/*
 * Checks the three ways the splash scene (scene 0) gives way to the menu (scene 1): the video
 * ending, a key press, or a touch on mobile.
 */
using UnityEngine;
using Xunit;

public class SplashTests
{
    [Fact]
    public void VideoEndOpensTheMenu()
    {
        Play.Start();
        Play.Do("wait 1");
        Assert.Equal(0, Engine.CurrentScene);
        Play.Do($"wait {SplashScene.VideoLength}");
        Assert.Equal(1, Engine.CurrentScene);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void KeyAfterTheInputDelayOpensTheMenu()
    {
        Play.Start();
        Play.Do("wait 1", "key Space");
        Assert.Equal(0, Engine.CurrentScene);
        // A key at 1 s is ignored; one at 2.5 s, after the input delay, opens the menu.
        Play.Do("wait 1.5", "key Space");
        Assert.Equal(1, Engine.CurrentScene);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TouchAfterTheInputDelayOpensTheMenuOnMobile()
    {
        Play.Start(mobile: true);
        Play.Do("wait 2.5", "click 0 0");
        Assert.Equal(1, Engine.CurrentScene);
        Assert.Empty(Engine.Errors);
    }
}
