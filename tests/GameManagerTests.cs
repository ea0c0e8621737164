/*
 * Checks the level score in this process. After 150 frames with the level started, a raw score of
 * 500 and a win broadcast, the stored user score is 500 divided by the timer's reading, times
 * 1000, cut to an int: a reading of 2.5 gives 200000.
 */
using System;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Tests
{
    /// <summary>GameManager's level score, in this process, on the host's level scene.</summary>
    [Collection("engine")]
    public class GameManagerTests
    {
        [Fact]
        public void LevelScoreIsTheRawScoreOverTheTimeTimesAThousand()
        {
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", HostRun.NewDocuments());
            Host.Program.Start("SS Barracks-1");
            GameManager.instance.SetIsLevelStarted(true);
            for (int i = 0; i < 150; i++) Engine.Frame();
            GameObject.FindGameObjectWithTag("Player").SendMessage("AddScore", 500);
            Messenger.Broadcast("game state level won");
            float time = GameObject.FindGameObjectWithTag("Timer").GetComponent<SCPT_Timer>().GetCurrentTiming();
            Assert.InRange(time, 2.4f, 2.6f);
            Assert.Equal((int)((500 / time) * 1000), ProfileManager.instance.GetCurrentUserScore());
        }
    }
}
