/*
 * Counts on-beat jumps in a tutorial stage, listening to input once Initialize has registered the
 * controller, and shows the section's popup and objective text. A press is on-beat when the ball's
 * beat and jump times differ by less than the ball's epsilon. Each lane index counts at most once,
 * and spike tiles never count. In section 1, five on-beat jumps finish the game, and the objective
 * text shows the running count.
 */
using SmartLocalization;
using UnityEngine;

public class TutorialController : MonoBehaviour, IInputListener
{
  private int numberOfPerfectJumps;

  /// <summary>
  /// Starts at -1 so that a jump on lane index 0 can count.
  /// </summary>
  private int lastJumpIndex = -1;

  private IngameGui gui;

  private int tutorialSection = 1;

  public void Initialize(int tutorialSection)
  {
    this.tutorialSection = tutorialSection;
    GameController.Instance.inputController.AddInputListener(this);
    GameGuiController.Instance.ShowTutorialPopupGui(tutorialSection);
    this.gui = (GameGuiController.Instance.gameGuiPanelManager.CurrentlyOpen as IngameGui);
    if (this.gui != null)
    {
      this.gui.ShowTutorialStageInfo(LanguageManager.Instance.GetTextValue("Tutorial.StageInfo.Message." + tutorialSection));
      this.RefreshTutorialMessage();
    }
  }

  public void InputOccured(InputEventType inputType)
  {
    // Only button-down presses are judged, and only while playing and after the ball has left its
    // start position; sections at or past lastTutorial are ignored.
    if (GameController.Instance.state != GameState.Playing)
    {
      return;
    }
    if (GameController.Instance.ballController.IsBallInStartPosition())
    {
      return;
    }
    if (inputType != InputEventType.ButtonDown)
    {
      return;
    }
    if (this.tutorialSection >= ConfigDatabase.Instance.tutorialConfig.lastTutorial)
    {
      return;
    }
    float beatTime = GameController.Instance.ballController.BeatTime;
    float jumpTime = GameController.Instance.ballController.JumpTime;
    float epsilon = GameController.Instance.ballController.Epsilon;
    if (Mathf.Abs(beatTime - jumpTime) < epsilon)
    {
      Position position = GameController.Instance.ballController.ball.GetPosition();
      // A press on the same or an earlier lane index is ignored, so each lane counts once.
      if (position.index <= this.lastJumpIndex)
      {
        return;
      }
      TileData tile = GameController.Instance.levelController.level.data.GetTile(position);
      if (tile.type == TileType.Spike)
      {
        return;
      }
      this.lastJumpIndex = position.index;
      JumpIndicatorController.Instance.SpawnJumpIndicator(position, true);
      if (this.tutorialSection == 1)
      {
        this.numberOfPerfectJumps++;
        this.RefreshTutorialMessage();
        if (this.numberOfPerfectJumps >= 5)
        {
          GameController.Instance.FinishGame();
        }
      }
    }
    else
    {
      // An off-beat press shows a failed indicator but does not reset the count.
      JumpIndicatorController.Instance.SpawnJumpIndicator(GameController.Instance.ballController.ball.GetPosition(), false);
    }
  }

  private void RefreshTutorialMessage()
  {
    if (this.gui == null)
    {
      return;
    }
    if (this.tutorialSection == 1)
    {
      string textValue = LanguageManager.Instance.GetTextValue("Tutorial.Objective.Message." + this.tutorialSection);
      // The message is a format string: {0} takes the jumps so far and {1} the target of 5, giving
      // for example 3 and 5.
      this.gui.SetTutorialMessage(string.Format(textValue, this.numberOfPerfectJumps, 5));
    }
    else
    {
      string textValue = LanguageManager.Instance.GetTextValue("Tutorial.Objective.Message." + this.tutorialSection);
      this.gui.SetTutorialMessage(textValue);
    }
  }
}
