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
}
