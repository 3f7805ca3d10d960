using UnityEngine;
using Xunit;

public class MenuTests
{
    static bool OnScreen<T>() where T : Behaviour
    {
        T c = Object.FindObjectOfType<T>();
        return c != null && c.isActiveAndEnabled;
    }

    [Fact]
    public void SplashOpensTheMenuWhoseScreensOpenAndGoBack()
    {
        using (GameRun run = new GameRun())
        {
            Assert.NotNull(Object.FindObjectOfType<SplashControl>());
            run.Do("wait 6");
            Assert.True(OnScreen<MainMenuGui>());
            Assert.Contains("0%", run.Do("texts"));

            run.Do("call MainMenuGui.ButtonOpenScreen Store");
            Assert.True(OnScreen<StoreGui>());
            Assert.False(OnScreen<MainMenuGui>());
            run.Do("back");
            Assert.True(OnScreen<MainMenuGui>());
            Assert.False(OnScreen<StoreGui>());

            Assert.StartsWith("unknown command", run.Do("jump"));
            Assert.Equal("ResultsGui is not on screen", run.Do("call ResultsGui.ButtonRestart"));
        }
    }
}
