// The tutorial's first section: five on-beat taps finish it (100 bpm: a beat each 0.6 s); an off-beat tap does not count.
using Xunit;

public class TutorialTests
{
    [Fact]
    public void FiveOnBeatTapsFinishSectionOne()
    {
        using (var run = new GameRun())
        {
            run.Do("wait 7");
            run.Do("call MainMenuGui.ButtonPlayPressed");
            run.Do("wait 3");
            Assert.Contains("Tap five times on the beat of the music.", run.Do("texts"));
            run.Do("call TutorialPopupGui.ButtonOkPressed");
            run.Do("wait 1");
            run.Do("tap");                         // the ball starts: beat 1 at 0.6 s
            run.Do("wait 1.45");
            run.Do("tap");                         // 1.5 s: half a beat off
            string texts = run.Do("texts");
            Assert.Contains("Miss", texts);
            Assert.Contains("Perfect taps: 0/5", texts);
            for (int beat = 3; beat <= 7; beat++)  // 1.8 s ... 4.2 s
            {
                run.Do(beat == 3 ? "wait 0.27" : "wait 0.55");
                run.Do("tap");
            }
            run.Do("wait 1");

            Assert.Equal(GameState.FinishedSuccess, GameController.Instance.state);
            Assert.True(SaveManager.Instance.GetTutorialProgress(1).finished);
            Assert.False(SaveManager.Instance.GetTutorialProgress(2).finished);
            Assert.Contains("Well done! You tap on the beat.", run.Do("texts"));
        }
    }
}
