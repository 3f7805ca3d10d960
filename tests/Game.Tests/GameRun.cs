// Runs the game as a user would: a fresh world with its own data folder, scene 0, then the host's commands.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun : IDisposable
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    public GameRun()
    {
        GameHost.Setup(DataPath);
        GameHost.Start();
    }

    public string Do(string command)
    {
        return GameHost.Execute(command);
    }

    /// <summary>Quits as the program does and starts it again on the same data folder.</summary>
    public void Restart()
    {
        GameHost.Execute("quit");
        GameHost.Setup(DataPath);
        GameHost.Start();
    }

    public void Dispose()
    {
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
