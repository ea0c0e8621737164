/*
 * Plays whole levels through the host with scripted commands and checks the printed text: each
 * test splits the output on the "> screen" echo, so element 1 onward holds what followed each
 * screen command, then looks for labels, briefings or object positions in it. Level starts
 * straight in a named scene, while the tests that begin at "Menus" first go through profile
 * selection and New Game. In these scripts key T brings the win, Y a loss and U the next level.
 * The wait and frames steps decide what state each later screen or objects dump sees.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The level flow as a player goes through it, through the host.</summary>
    public class LevelTests
    {
        /// <summary>
        /// Splitting on "&gt; screen" puts the text before the first screen command at index 0, so
        /// screens[1] is the first dump; output after a dump, such as a later objects listing,
        /// stays in that element until the next screen.
        /// </summary>
        static string[] Level(string scene, params string[] commands) => HostRun.RunLevel(scene, commands).Split("> screen");

        [Fact]
        public void NewGameFadesIntoTheLevelTypesTheBriefingAndStartsTheTimer()
        {
            // The first screen comes while the briefing is still typing, and the second once it is
            // complete; the click dismisses it, and T then wins so that the fourth screen holds
            // the final time.
            string[] screens = HostRun.Screens("Menus", HostRun.NewDocuments(),
                "wait 3", "press Select", "wait 3", "press New Game", "wait 3", "screen", "wait 6", "screen",
                "click 500 400", "wait 3", "screen", "key T", "frames 2", "screen");
            Assert.Contains("WELCOME TO SS Barracks-1 SOLDIER.", screens[1]);
            Assert.DoesNotContain("<Left Click> to continue", screens[1]);
            Assert.Contains("to get to the next area!", screens[2]);
            Assert.Contains("\"<Left Click> to continue\"", screens[2]);
            Assert.DoesNotContain("WELCOME", screens[3]);
            // Either rounding is accepted, since frame timing can land on either side of two
            // seconds.
            Assert.Matches("Time taken: (1\\.99|2\\.00)", screens[4]);
        }

        [Fact]
        public void PlayerWaitsForTheOpeningMoveThenWalksTurnsToThePointerAndTheCameraFollows()
        {
            // This script has no screen command, so the rejoined output is split on "> objects":
            // parts[1] is before any move, parts[2] is after W was held during the opening camera
            // move, and parts[3] is after the walk.
            string output = string.Join("", Level("SS Barracks-1",
                "objects", "hold W", "wait 0.5", "release W", "objects", "wait 6",
                "mouse 1000 384", "hold W", "wait 0.3", "release W", "hold D", "wait 0.2", "release D", "wait 1", "objects"));
            string[] parts = output.Split("> objects");
            // Z is still 0 because W held before the 6-second wait does not move the player.
            Assert.Equal(0f, HostRun.Obj(parts[2], "Player").Z);
            var player = HostRun.Obj(parts[3], "Player");
            // The ranges absorb frame-timing drift in the distance walked, and the pointer at x
            // 1000 turns the facing to between 45 and 135 degrees.
            Assert.InRange(player.Z, 10f, 20f);
            Assert.InRange(player.X, 5f, 15f);
            Assert.InRange(player.Facing, 45f, 135f);
            // The camera must be more than 5 units further along Z than in its first dump, which
            // shows it follows the player.
            Assert.True(HostRun.Obj(parts[3], "Main Camera").Z > HostRun.Obj(parts[1], "Main Camera").Z + 5);
        }

        [Fact]
        public void EscapePausesWithInputOffAndContinueOrMainMenuLeaveThePause()
        {
            // Everything after the first screen falls into screens[1] until the next screen
            // command, which is why the two objects dumps are split out of it.
            string[] screens = Level("SS Barracks-1", "wait 6",
                "key Escape", "wait 1", "screen", "hold W", "wait 0.5", "release W", "objects",
                "press How to Play", "wait 1", "key Escape", "wait 1", "press Continue Game", "wait 1", "hold W", "wait 0.2", "release W", "objects",
                "key Escape", "wait 1", "press Main Menu", "wait 1", "screen", "press Okay", "wait 4", "screen");
            Assert.Contains("\"Paused\"", screens[1]);
            // moves[1] is taken while paused with W held, and moves[2] after Continue Game, when
            // the same keys do move the player.
            string[] moves = screens[1].Split("> objects");
            Assert.Equal(0f, HostRun.Obj(moves[1], "Player").Z);
            Assert.True(HostRun.Obj(moves[2], "Player").Z > 5);
            // screens[2] is the confirmation that Main Menu raises; Okay then returns to the main
            // menu greeting.
            Assert.Contains("Confirmation", screens[2]);
            Assert.Contains("\"Welcome Guest\"", screens[3]);
        }

        [Fact]
        public void ReachingTheExitWinsWithTheScoreAndSoldierOnLoadsTheNextLevel()
        {
            // Holding W for one second from the start reaches the exit, and nothing is scored on
            // the way, so the score shown is 0.
            string[] screens = Level("SS Barracks-1", "wait 6", "hold W", "wait 1", "release W", "wait 1", "screen",
                "press Soldier on!", "wait 3", "screen");
            Assert.Contains("\"Level Complete!\"", screens[1]);
            Assert.Contains("\"Your level score: 0\"", screens[1]);
            Assert.Contains("WELCOME TO SS Barracks-2", screens[2]);
        }

        [Fact]
        public void AWinIsSavedForTheHandleAndBreakTimeShowsItOnTheScoreboard()
        {
            // Same route as the first test, then Break time! leads to the main menu, whose
            // Scoreboard lists the score just saved for Guest.
            string[] screens = HostRun.Screens("Menus", HostRun.NewDocuments(),
                "wait 3", "press Select", "wait 3", "press New Game", "wait 9", "click 500 400", "wait 2", "key T", "frames 2",
                "press Break time!", "wait 4", "press Scoreboard", "wait 3", "screen");
            // The escaped quote and \n match the label text as printed, with the current handle's
            // row in italics.
            Assert.Contains("\"<i>0</i>\\n\"", screens[1]);
        }

        [Fact]
        public void AfterTheLastLevelTheWinOffersTheScoreboardAndTheCredits()
        {
            // Bonus is the last level, so its win offers the scoreboard and credits in place of a
            // next level.
            string[] screens = Level("Bonus", "key T", "frames 2", "screen", "press View credits!", "wait 4", "screen");
            Assert.Contains("\"View score board!\"", screens[1]);
            Assert.Contains("\"View credits!\"", screens[1]);
            Assert.Contains("<b>Congratulations</b>", screens[1]);
            Assert.Contains("Technical Director", screens[2]);
        }

        [Fact]
        public void YLosesAfterTwoSecondsTryAgainReloadsAndGiveUpGoesToTheMenu()
        {
            // Screens at 1 and 2.5 seconds after Y bracket the two-second delay before the loss;
            // Try Again reloads the same level, and a second loss followed by Give Up returns to
            // the main menu.
            string[] screens = Level("SS Barracks-1", "key Y", "wait 1", "screen", "wait 1.5", "screen",
                "press Try Again!", "wait 3", "screen", "wait 6", "click 500 400", "wait 2", "key Y", "wait 3", "press Give Up!", "wait 4", "screen");
            Assert.DoesNotContain("Game over!", screens[1]);
            Assert.Contains("Game over! You died.", screens[2]);
            Assert.Contains("WELCOME TO SS Barracks-1", screens[3]);
            Assert.Contains("\"Welcome Guest\"", screens[4]);
        }

        [Fact]
        public void ALossAfterAWinIsIgnored()
        {
            // T and Y arrive back to back, and the loss must not replace the win that is already
            // showing.
            string[] screens = Level("SS Barracks-1", "key T", "key Y", "wait 3", "screen");
            Assert.Contains("\"Level Complete!\"", screens[1]);
            Assert.DoesNotContain("Game over!", screens[1]);
        }

        [Fact]
        public void ULoadsTheNextLevel()
        {
            // From SS Barracks-2, U loads SS Barracks-Boss.
            string[] screens = Level("SS Barracks-2", "key U", "wait 3", "screen");
            Assert.Contains("WELCOME TO SS Barracks-Boss", screens[1]);
        }
    }
}
