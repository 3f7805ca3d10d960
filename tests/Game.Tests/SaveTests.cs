// The save (SaveDatabase: encrypted, with a backup) read back after a restart, and an analytics event logged once only.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ProgressIsReadBackAfterARestartAndFromTheBackupWhenTheSaveIsDamaged()
    {
        using (var run = new GameRun())
        {
            run.Do("wait 6");
            run.Do("call MainMenuGui.ButtonOfferWall");     // an ad watched: 20 coins
            string save = Path.Combine(run.DataPath, "saveData_");
            Assert.DoesNotContain("{", File.ReadAllText(save));
            Assert.StartsWith("{", FixKeyEncryptor.Decrypt(File.ReadAllText(save)));

            run.Restart();
            run.Do("wait 6");
            Assert.Equal(20, SaveManager.Instance.GetTotalCollectedCoins());

            File.WriteAllText(save, "damaged");
            run.Restart();
            run.Do("wait 6");
            Assert.Equal(20, SaveManager.Instance.GetTotalCollectedCoins());

            // Damaged with no backup yet: the game starts on an empty save.
            File.WriteAllText(save, "damaged");
            File.Delete(Path.Combine(run.DataPath, "saveData_backup_"));
            run.Restart();
            run.Do("wait 6");
            Assert.Equal(0, SaveManager.Instance.GetTotalCollectedCoins());
            Assert.Contains("0%", run.Do("texts").Split('\n'));
        }
    }

    class CountingAnalytics : MockAnalytics
    {
        public readonly List<string> Logged = new List<string>();

        public override void LogEvent(string eventName, Dictionary<string, string> parameters = null, bool timed = false)
        {
            Logged.Add(eventName);
        }
    }

    [Fact]
    public void AnOnceOnlyEventIsLoggedOnceEvenAfterARestart()
    {
        CountingAnalytics counting = new CountingAnalytics();
        using (var run = new GameRun())
        {
            PluginManager.Instance.Analytics = counting;
            run.Do("wait 6");
            foreach (Database.CharacterEntry character in Database.Instance.GetAllCharacters())
            {
                SaveManager.Instance.AddOwnedCharacter(character.id);
            }
            for (int i = 0; i < 2; i++)
            {
                run.Do("call MainMenuGui.ButtonOpenScreen Store");
                run.Do("call StoreGui.ButtonBackToPreviousScreen");  // the menu again: all characters owned
            }
            run.Restart();
            PluginManager.Instance.Analytics = counting;
            run.Do("wait 6");

            Assert.Single(counting.Logged.FindAll(e => e == "Achievement_CollectEmAll"));
            Assert.Equal(1, PlayerPrefs.GetInt("AnalyticsLogged_Achievement_CollectEmAll"));
        }
    }
}
