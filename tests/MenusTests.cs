using Xunit;

namespace Tests
{
    public class MenusTests
    {
        [Fact]
        public void StartOpensProfilesThenSelectReachesMainMenuAndQuitEnds()
        {
            string output = HostRun.Run("Menus", HostRun.NewDocuments(),
                "wait 3", "screen", "press Select", "wait 3", "screen", "press Quit", "wait 1", "screen", "press Okay", "wait 3");
            string[] screens = output.Split("> screen");
            Assert.Contains("\"Profiles\"", screens[1]);
            Assert.Contains("\"Guest\"", screens[1]);
            Assert.Contains("\"Welcome Guest\"", screens[2]);
            Assert.Contains("\"Are you sure you want to quit?\"", screens[3]);
            Assert.Contains("Application.Quit called", screens[3]);
        }
    }
}
