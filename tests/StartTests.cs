/*
 * Checks that launching shows the welcome screen with a best of 0, 5 lives and 0 diamonds, and
 * counts launches. A second launch keeps the saved diamonds.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void LaunchShowsTheWelcomeScreenAndCountsLaunches()
    {
        using (Player player = new Player())
        {
            string screen = player.Show();
            Assert.Contains("Screens: HUD, Welcome", screen);
            Assert.Contains("Text BestValue: 0", screen);
            Assert.Contains("Text LivesValue: 5", screen);
            Assert.Contains("Text DiamondsValue: 0", screen);
            // Lines holds everything printed so far, and the launch count goes up by one with each
            // launch.
            Assert.Contains("GameLaunch: 1 ", string.Join("\n", player.Lines));

            DataManager.Instance.AddDiamonds(7);
            player.Launch();

            Assert.Contains("GameLaunch: 2 ", string.Join("\n", player.Lines));
            Assert.Contains("Text DiamondsValue: 7", player.Show());
        }
    }
}
