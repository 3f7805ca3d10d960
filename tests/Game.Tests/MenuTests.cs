using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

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
            Assert.Contains("0%", run.Do("texts").Split('\n'));   // the daily challenge's progress

            run.Do("call MainMenuGui.ButtonOpenScreen Store");
            Assert.True(OnScreen<StoreGui>());
            Assert.False(OnScreen<MainMenuGui>());
            run.Do("back");
            Assert.True(OnScreen<MainMenuGui>());
            Assert.False(OnScreen<StoreGui>());
        }
    }

    [Fact]
    public void ThePromoOpensItsLinkOnceAfterTheMenuOpenedSeveralTimes()
    {
        using (GameRun run = new GameRun())
        {
            PlayerPrefs.SetString("ImShow", "1");   // a promo the server sent on an earlier start
            run.Do("wait 7");
            for (int i = 0; i < 2; i++)
            {
                run.Do("call MainMenuGui.ButtonOpenScreen Store");
                run.Do("back");
                run.Do("wait 2");
            }
            TextWriter output = Console.Out;
            StringWriter printed = new StringWriter();
            try
            {
                Console.SetOut(printed);
                Object.FindObjectOfType<PanelManager>().ImShow.transform.FindChild("image").GetComponent<Button>().onClick.Invoke();   // a tap on it
            }
            finally
            {
                Console.SetOut(output);
            }
            Assert.Single(printed.ToString().Split('\n'), l => l.StartsWith("OpenURL"));
        }
    }

    [Fact]
    public void BackOnTheMainMenuQuitsTheGameAndEndsTheProgram()
    {
        using (GameRun run = new GameRun())   // the program starts the game again on this run's data folder
        {
            TextReader input = Console.In;
            TextWriter output = Console.Out;
            StringWriter printed = new StringWriter();
            try
            {
                Console.SetIn(new StringReader("wait 6\nback\ncall MainMenuGui.ButtonOfferWall\n"));
                Console.SetOut(printed);
                Assert.Equal(0, Program.Main(new string[0]));
            }
            finally
            {
                Console.SetIn(input);
                Console.SetOut(output);
            }
            Assert.Contains("Quit", printed.ToString());
            Assert.DoesNotContain("ButtonOfferWall", printed.ToString());
        }
    }
}
