/*
 * Tests ProfileManager directly in the test process, not through the host, so these tests join the
 * "engine" xUnit collection, which runs them one at a time. Fresh destroys any existing instance
 * and points XDG_DOCUMENTS_DIR at a documents folder before instance is read again. Calling it
 * twice with the same folder shows what was saved.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>ProfileManager's rules, in this process, each with a profiles file of its own.</summary>
    [Collection("engine")]
    public class ProfileManagerTests
    {
        /// <summary>
        /// The old instance goes before the variable changes, so the next read of instance comes
        /// after the switch to the new folder.
        /// </summary>
        static ProfileManager Fresh(string documents = null)
        {
            // DestroyImmediate, unlike Destroy, removes the object within this call rather than at
            // the end of the frame.
            if (ProfileManager.instance) UnityEngine.Object.DestroyImmediate(ProfileManager.instance.gameObject);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", documents ?? HostRun.NewDocuments());
            return ProfileManager.instance;
        }

        [Fact]
        public void NamesAreTrimmedAndEmptyOrTakenOnesRefusedIgnoringCase()
        {
            ProfileManager profiles = Fresh();
            // True makes the new handle current, as the last assert shows, and "  Alice " is
            // stored as "Alice".
            Assert.True(profiles.AddNewUser("  Alice ", true));
            Assert.False(profiles.AddNewUser("ALICE", true));
            Assert.False(profiles.AddNewUser("   ", true));
            // guest clashes with the built-in Guest despite the case.
            Assert.False(profiles.AddNewUser("guest", true));
            Assert.Equal(new[] { "Guest", "Alice" }, profiles.GetAllUserNames());
            Assert.Equal("Alice", profiles.GetCurrentUserName());
        }

        [Fact]
        public void GuestStaysAndDeletingTheCurrentHandleFallsBackToGuest()
        {
            ProfileManager profiles = Fresh();
            profiles.AddNewUser("Bob", true);
            // Deleting Guest is ignored, and deleting the current Bob makes Guest current again.
            profiles.DeleteProfile("Guest");
            profiles.DeleteProfile("Bob");
            Assert.Equal(new[] { "Guest" }, profiles.GetAllUserNames());
            Assert.Equal("Guest", profiles.GetCurrentUserName());
        }

        [Fact]
        public void ScoresAreKeptPerLevelForTheCurrentHandleAndAcrossRuns()
        {
            string documents = HostRun.NewDocuments();
            ProfileManager profiles = Fresh(documents);
            profiles.AddNewUser("Cy", true);
            // SetLevelScore files the score under Application.loadedLevelName, which is set here
            // by hand.
            Application.loadedLevelName = "SS Barracks-2";
            profiles.SetLevelScore(77);
            Assert.Equal(77, profiles.GetCurrentUserScore());
            profiles = Fresh(documents);
            // One entry per handle in list order, Guest then Cy, with -1 for a level not
            // attempted.
            Assert.Equal(new[] { -1, 77 }, profiles.GetAllScores("SS Barracks-2"));
            Assert.Equal(new[] { -1, -1 }, profiles.GetAllScores("SS Barracks-1"));
            Assert.Equal("Cy", profiles.GetCurrentUserName());
        }

        [Fact]
        public void NextLevelFollowsTheListAndStaysOnTheLast()
        {
            ProfileManager profiles = Fresh();
            // The last level in the list is its own next level.
            Application.loadedLevelName = "SS Barracks-Boss";
            Assert.Equal("Bonus", profiles.GetNextLevelName());
            Application.loadedLevelName = "Bonus";
            Assert.Equal("Bonus", profiles.GetNextLevelName());
        }
    }
}
