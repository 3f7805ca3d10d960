// Music select, the run's music and the voice maker (issue 12), driven as a user would.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MusicTests
{
    [Fact]
    public void BoughtSongIsSavedAndPlayedInTheRun_RecordedVoiceIsWrittenUsedAndDeleted()
    {
        // The microphone's input: one second of a tone at 48 kHz, 16-bit mono.
        short[] tone = Enumerable.Range(0, 48000).Select(i => (short)(12000 * Math.Sin(i * 0.0576))).ToArray();
        string wav = Path.Combine(Path.GetTempPath(), "music-test-" + Guid.NewGuid().ToString("N") + ".wav");
        using (BinaryWriter w = new BinaryWriter(File.Create(wav)))
        {
            w.Write("RIFF".ToCharArray()); w.Write(36 + tone.Length * 2); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(48000); w.Write(96000); w.Write((short)2); w.Write((short)16);
            w.Write("data".ToCharArray()); w.Write(tone.Length * 2);
            foreach (short s in tone) w.Write(s);
        }
        Environment.SetEnvironmentVariable("MICROPHONE_WAV", wav);
        try
        {
            using (GameRun g = new GameRun())
            {
                g.Do("wait 7");
                g.Do("call SaveManager.RegisterTutorialCompleted");
                g.Do("call SaveManager.AddCoinsOutsideOfStage 1300");
                g.Do("call MainMenuGui.ButtonOpenScreen MusicSelect");
                for (int i = 0; i < 9; i++) g.Do("call MusicSelectGui.ButtonNextMusic");   // a round of the six songs, on to the fourth
                Assert.Contains("Night Run", g.Do("texts"));
                Assert.Equal(new[] { "Sample02" }, Playing().Where(a => a.name.StartsWith("Sample")).Select(a => a.name));
                string[] samples = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.name.StartsWith("Sample")).Select(a => a.name).ToArray();
                Assert.Equal(samples.Distinct(), samples);   // a song played again frees its stopped source: one a song
                g.Do("call MusicSelectGui.ButtonBuyMusic");

                // The voice maker: unlocked for its 1000 coins, then opened on the first jump slot.
                g.Do("call MusicSelectGui.ButtonShowVoiceMaker");
                g.Do("call MusicSelectGui.ButtonShowVoiceMaker");
                g.Do("call recordButton/VoicemakerButtonPressed.OnPointerClick");
                g.Do("wait 3");
                string file = Path.Combine(g.DataPath, "Voice", "Jump001.wav");
                byte[] written = File.ReadAllBytes(file);
                Assert.Equal(44 + 2 * 96000, written.Length);   // the slot's 2 s at 48 kHz
                for (int i = 0; i < tone.Length; i += 97)
                {
                    Assert.InRange(BitConverter.ToInt16(written, 44 + 2 * i) - tone[i], -1, 1);
                }
                Assert.Contains(Playing(), a => a.clip.frequency == 48000 && a.clip.samples == 96000);   // played back from the file
                g.Do("call MusicSelectGui.ButtonSelectMusicAndBack");
                Assert.Equal(0, SaveManager.Instance.GetTotalCollectedCoins());

                g.Restart();
                g.Do("wait 7");
                Assert.Equal(MusicType.Ingame021, SaveManager.Instance.GetSelectedMusic());
                g.Do("call MainMenuGui.ButtonPlayPressed");
                g.Do("wait 1");
                g.Do("call LevelSelectGui.ButtonStagePressed 0");
                g.Do("wait 6");
                g.Do("call PreGameStoreGUI.OnStartButtonClick");
                g.Do("call TutorialPopupGui.ButtonOkPressed");
                g.Do("wait 2");
                g.Do("tap");
                // The song's three lane tracks, the easy lane heard; the ball's sounds in the recorded voice.
                Assert.Equal(new[] { "Ingame021", "Ingame022", "Ingame023" }, Playing().Where(a => a.name.StartsWith("Ingame")).Select(a => a.name).OrderBy(n => n));
                Assert.Equal(1f, Playing().Single(a => a.name == "Ingame021").volume);
                g.Do("wait 1");
                g.Do("tap");   // a jump on the beat
                bool voiceHeard = false;
                for (int i = 0; i < 120 && !voiceHeard; i++)
                {
                    Engine.Step();
                    voiceHeard = Playing().Any(a => a.name == "Jump001" && a.clip.frequency == 48000);
                }
                Assert.True(voiceHeard);

                g.Restart();
                g.Do("wait 7");
                g.Do("call MainMenuGui.ButtonOpenScreen MusicSelect");
                g.Do("call MusicSelectGui.ButtonShowVoiceMaker");
                g.Do("wait 3");   // the slot's voice plays when shown: delete is locked until it ends
                g.Do("call removeButton/VoicemakerButtonPressed.OnPointerClick");
                Assert.False(File.Exists(file));
                Assert.DoesNotContain(VoiceType.Jump001, SaveManager.Instance.ExistsVoiceMakers);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("MICROPHONE_WAV", null);
            File.Delete(wav);
        }
    }

    static AudioSource[] Playing()
    {
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).ToArray();
    }
}
