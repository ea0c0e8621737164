/*
 * Plays the menu scenes through the host, from a fresh or seeded documents folder, and checks the
 * printed screens for profile creation and deletion, the greeting, options, scoreboards, credits
 * and quitting. press names a button by its text, while click uses screen coordinates that land on
 * a list row or a control. Profiles written in one run are read back by a second run given the
 * same folder.
 */
using Xunit;

namespace Tests
{
    /// <summary>The menus as a player uses them, through the host.</summary>
    public class MenusTests
    {
        /// <summary>
        /// Seed file: Guest is current, Ann has 420 on SS Barracks-1 and Bob has no scores; the
        /// Guest, Ann, Bob order sets the scoreboard rows and which row each click picks.
        /// </summary>
        const string AnnAndBob = "<profiles current=\"Guest\"><profile name=\"Guest\"/><profile name=\"Ann\"><score level=\"SS Barracks-1\" value=\"420\"/></profile><profile name=\"Bob\"/></profiles>";

        [Fact]
        public void StartOpensProfilesThenSelectReachesMainMenuAndQuitEnds()
        {
            // Quit only asks; Okay then makes the quit call that the host reports.
            string[] screens = HostRun.Screens("Menus", HostRun.NewDocuments(),
                "wait 3", "screen", "press Select", "wait 3", "screen", "press Quit", "wait 1", "screen", "press Okay", "wait 3");
            Assert.Contains("\"Profiles\"", screens[1]);
            Assert.Contains("\"Guest\"", screens[1]);
            Assert.Contains("\"Welcome Guest\"", screens[2]);
            Assert.Contains("\"Are you sure you want to quit?\"", screens[3]);
            // The quit message comes after Okay, but with no later screen command it still falls
            // into screens[3].
            Assert.Contains("Application.Quit called", screens[3]);
        }

        [Fact]
        public void CreatedHandlesAreListedRefusedOnesSayWhyAndTheyAreThereOnTheNextStart()
        {
            string documents = HostRun.NewDocuments();
            // Alice is created with Return and Bob with the Create button, then alice is refused
            // as taken despite the case; Escape clears the field, and three spaces are refused as
            // empty.
            string[] screens = HostRun.Screens("Menus", documents,
                "wait 3", "press Create New User", "wait 1", "type Alice", "key Return", "wait 1",
                "press Create New User", "wait 1", "type Bob", "press Create", "wait 1",
                "press Create New User", "wait 1", "type alice", "press Create", "frames 2", "screen",
                "key Escape", "frames 2", "type   ", "press Create", "frames 2", "screen", "wait 3", "screen");
            Assert.Contains("Handle <i>alice</i> has already been taken.", screens[1]);
            Assert.Contains("Enter something sensible!", screens[2]);
            // The Escape that cleared the field left the Profiles screen where it was.
            Assert.DoesNotContain("\"Welcome ", screens[3]);
            // A second run on the same folder shows that both new handles were saved.
            string[] again = HostRun.Screens("Menus", documents, "wait 3", "screen");
            Assert.Contains("\"Alice\"", again[1]);
            Assert.Contains("\"Bob\"", again[1]);
        }

        [Fact]
        public void SelectedHandleIsGreetedDeleteAsksFirstAndGuestIsKept()
        {
            // The clicks at x 378 pick list rows 32 pixels apart: 165 is Guest, 197 is Ann and 229
            // is Bob, in the seeded order.
            string[] screens = HostRun.Screens("Menus", HostRun.NewDocuments(AnnAndBob),
                "wait 3", "click 378 197", "press Select", "wait 3", "screen",
                "press Profiles", "wait 3", "click 378 229", "press Delete Selected User", "wait 1", "screen", "press Okay", "wait 1", "screen",
                "click 378 165", "press Delete Selected User", "wait 1", "screen");
            Assert.Contains("\"Welcome Ann\"", screens[1]);
            Assert.Contains("\"Are you sure you want to delete the user Bob?\"", screens[2]);
            // After Okay, Bob is gone from the list.
            Assert.DoesNotContain("\"Bob\"", screens[3]);
            Assert.Contains("\"Unable to delete the default user profile.\"", screens[4]);
        }

        [Fact]
        public void OptionsApplySetsTheLiveValuesAndResetReloadsThem()
        {
            // > and the two clicks change resolution, fullscreen and sounds, and Apply keeps them,
            // as reopening Options shows; < and another click then change them only on screen, and
            // Reset brings back the applied values.
            string[] screens = HostRun.Screens("Menus", HostRun.NewDocuments(),
                "wait 3", "press Select", "wait 3", "press Options", "wait 3",
                "press >", "click 478 283", "click 478 333", "press Apply", "press Back", "wait 3", "press Options", "wait 3", "screen",
                "press <", "click 757 290", "frames 1", "screen", "press Reset", "frames 1", "screen");
            Assert.Contains("\"1280x720\"", screens[1]);
            Assert.Contains("\"Fullscreen On\"", screens[1]);
            Assert.Contains("\"Sounds Off\"", screens[1]);
            // Unapplied changes already show on screen as 1024x768 and Sounds On.
            Assert.Contains("\"1024x768\"", screens[2]);
            Assert.Contains("\"Sounds On\"", screens[2]);
            Assert.Contains("\"1280x720\"", screens[3]);
            Assert.Contains("\"Sounds Off\"", screens[3]);
        }

        [Fact]
        public void LocalScoreboardShowsEachLevelAndDisablesTheEndArrows()
        {
            // Three > presses step from SS Barracks-1 to Bonus, the last level listed.
            string[] screens = HostRun.Screens("Menus", HostRun.NewDocuments(AnnAndBob),
                "wait 3", "press Select", "wait 3", "press Scoreboard", "wait 3", "screen",
                "press >", "press >", "press >", "frames 2", "screen");
            Assert.Contains("SS Barracks-1", screens[1]);
            // Names and scores are joined with newlines in seed order, with the current handle in
            // italics and "(Not attempted)" where there is no score.
            Assert.Contains("\"<i>Guest</i>\\nAnn\\nBob\"", screens[1]);
            Assert.Contains("\"<i>(Not attempted)</i>\\n420\\n(Not attempted)\\n\"", screens[1]);
            // On the first level the < arrow is drawn disabled, and on the last level the > arrow.
            Assert.Contains("label (disabled) \"<\"", screens[1]);
            Assert.Contains("Bonus", screens[2]);
            Assert.Contains("label (disabled) \">\"", screens[2]);
            Assert.Contains("\"<i>(Not attempted)</i>\\n(Not attempted)\\n(Not attempted)\\n\"", screens[2]);
        }

        [Fact]
        public void CreditsAndEscapeGoBackToTheMainMenu()
        {
            // Escape from the scoreboard also returns to the main menu, so High Scores must be
            // gone.
            string[] screens = HostRun.Screens("Menus", HostRun.NewDocuments(),
                "wait 3", "press Select", "wait 3", "press Credits", "wait 3", "screen", "press Back", "wait 3", "screen",
                "press Scoreboard", "wait 3", "key Escape", "wait 3", "screen");
            Assert.Contains("Technical Director", screens[1]);
            Assert.Contains("\"Welcome Guest\"", screens[2]);
            Assert.Contains("\"Welcome Guest\"", screens[3]);
            Assert.DoesNotContain("High Scores", screens[3]);
        }

        [Fact]
        public void StandAloneScoresAndCreditsScenesGoBackToTheMenus()
        {
            // Starts in the standalone DisplayScores scene, whose BACK leads to Profiles, while
            // CreditsMenu's BACK leads to the main menu; this scene shows the current handle in
            // bold, not italics.
            string[] screens = HostRun.Screens("DisplayScores", HostRun.NewDocuments(AnnAndBob),
                "wait 1", "screen", "press BACK", "wait 3", "screen", "load CreditsMenu", "wait 1", "screen", "press BACK", "wait 3", "screen");
            Assert.Contains("Scores List [Local]\\n(SS Barracks-1)", screens[1]);
            Assert.Contains("\"<b>(Not attempted)</b>\\n420\\n(Not attempted)\\n\"", screens[1]);
            Assert.Contains("\"Profiles\"", screens[2]);
            Assert.Contains("Technical Director", screens[3]);
            Assert.Contains("\"Welcome Guest\"", screens[4]);
        }

        [Fact]
        public void MenusGreetTheCurrentHandleOnTheTextMeshAndKeepOneGame()
        {
            // With Ann made current in the seed, a second load of Menus must not add another Game
            // object, counted by lines that start with two spaces and Game.
            string output = HostRun.Run("Menus", HostRun.NewDocuments(AnnAndBob.Replace("current=\"Guest\"", "current=\"Ann\"")),
                "wait 1", "load Menus", "wait 1", "objects");
            // The greeting word depends on the time of day, so any of the five is accepted.
            Assert.Matches("MainMenuProfileButton .* text \"(Hello|Morning|Afternoon|Evening|Night), Ann\"", output);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "\n  Game "));
        }
    }
}
