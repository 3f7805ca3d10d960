// The level editor: the tiles placed and saved are the ones loaded back, played and brought back to the editor.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
    static string Tiles(Level level)
    {
        return string.Join(" ", level.GetTiles().Select(t => t.data.type + "" + t.data.position + (t.data.pickupData != null ? "+" + t.data.pickupData.type : "")).OrderBy(s => s));
    }

    static string Editor()
    {
        return Tiles(TerrainEditorController.Instance.level);
    }

    [Fact]
    public void PlacedTilesAreSavedLoadedBackAndPlayed()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("wait 7");
            run.Do("call MainMenuGui.ButtonEditorPressed");
            run.Do("wait 2");
            run.Do("call MainMenuPanelController.Test0SaveNameLoader 3");
            // Opened with "load" under a name never saved: an empty editor, no error.
            Assert.DoesNotContain("error", run.Do("call MainMenuPanelController.StartTerrainEditorAndLoad") + run.Do("wait 2"));
            Assert.Equal(string.Empty, Editor());

            // Start, Basic, Basic with a star, Basic, then a click on (4, 1) and the End there.
            string placed = string.Join("\n", new[] {
                "call TerrainEditorPanelController.SelectPanelNextObject true", "call TerrainEditorPanelController.SelectPanelNextObject true", "key C",
                "key Alpha1", "key RightArrow", "key C", "key RightArrow", "key C", "key P", "key RightArrow", "key C",
                "click 450 45", "call TerrainEditorPanelController.SelectPanelNextObject true", "call TerrainEditorPanelController.SelectPanelNextObject true", "key C",
            }.Select(run.Do));
            Assert.DoesNotContain("error", placed);
            string level = "Basic(1, 1) Basic(2, 1)+Point Basic(3, 1) End(4, 1) Start(0, 1)";
            Assert.Equal(level, Editor());

            Assert.Equal("TerrainEditorPanelController.Save = True", run.Do("call TerrainEditorPanelController.Save"));
            Assert.True(File.Exists(Path.Combine(run.DataPath, "LevelSaveFiles", "Test03.txt")));
            run.Do("call TerrainEditorPanelController.ClearEditor");
            Assert.Equal(string.Empty, Editor());
            run.Do("call TerrainEditorPanelController.Load");
            Assert.Equal(level, Editor());

            run.Do("call TerrainEditorPanelController.TestLevel");
            run.Do("wait 3");
            Assert.Equal(level, Tiles(GameController.Instance.levelController.level));
            run.Do("call PreGameStoreGUI.OnStartButtonClick");
            run.Do("call BallController.set_DebugInvincible true");
            run.Do("wait 3");
            run.Do("tap");
            run.Do("wait 10");
            Assert.Contains("100%", run.Do("texts"));

            run.Do("call GameController.ReturnToEditor");
            run.Do("wait 3");
            Assert.Equal(level, Editor());
            run.Do("call TerrainEditorPanelController.BackToMainMenu");
            run.Do("wait 3");
            Assert.Equal("Test03", Object.FindObjectOfType<MainMenuPanelController>().saveNameInputField.text);
            run.Do("call MainMenuPanelController.ButtonBackToMainMenu");
            run.Do("wait 3");
            Assert.True(Object.FindObjectOfType<MainMenuGui>().isActiveAndEnabled);
        }
    }

    [Fact]
    public void AMouseClickSelectsAndACeilingSpikeOrACheckpointValueChangesOnlyItsOwnCell()
    {
        using (GameRun run = new GameRun())
        {
            run.Do("wait 7");
            run.Do("call MainMenuGui.ButtonEditorPressed");
            run.Do("wait 2");
            run.Do("call MainMenuPanelController.StartTerrainEditor");
            run.Do("wait 2");
            // Basic at (0, 1); a mouse released with no touch (a desktop) selects (0, 3): Basic there.
            run.Do("key Alpha1");
            run.Do("key C");
            Engine.SetMousePosition(new Vector3(50, 225, 0));
            Engine.SetMouse(0, true);
            Engine.Step();
            Engine.SetMouse(0, false);
            Engine.Step();
            run.Do("key C");
            Assert.Equal("Basic(0, 1) Basic(0, 3)", Editor());

            // From (0, 1), a ceiling spike replaces the tile at (0, 3); the Basic at (0, 1) stays.
            run.Do("click 50 45");
            run.Do("key Alpha3");
            run.Do("key C");
            Assert.Equal("Basic(0, 1) CeilingSpike(0, 3)", Editor());

            // A checkpoint at (1, 1) given 9, past its 3 prices: refused, no price stored.
            foreach (string command in new[] { "key Alpha1", "key RightArrow", "key UpArrow", "key UpArrow", "key UpArrow", "key UpArrow", "key C", "call TerrainEditorPanelController.InputFieldActive",
                "call InputField.set_text 9", "call TerrainEditorPanelController.OnChacngeCheckpointInputField", "call TerrainEditorPanelController.InputFieldDeactive" })
            {
                run.Do(command);
            }
            Assert.Contains("Checkpoint(1, 1)", Editor());
            Assert.Equal(-1, TerrainEditorController.Instance.checkpointValues[new Position(1, 1)]);
        }
    }
}
