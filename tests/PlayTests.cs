/*
 * Tests drive the game through a Player harness that replays scripted input commands such as "down
 * x y", "move", "up", "wait seconds" and "click name", returns what was printed, and renders the
 * current screens and texts through Show(). Each test builds its own Player in a using block, so
 * the game is torn down after the test. The assertions check HUD text, sound log lines and the
 * values DataManager holds after throws, retries and game over.
 */
using System.Linq;
using Xunit;

public class PlayTests
{
    [Fact]
    public void TutorialShowsHintsAndEndsAfterTwoStrikes()
    {
        using (Player player = new Player())
        {
            // Pressing for half a second without releasing shows the first hint, which is printed
            // as part of the strike counter text.
            player.Do("down 540 400", "wait 0.5");
            Assert.Contains("Text StrikesValue: 1. Drag to Aim", player.Show());
            player.Do("move 540 300", "move 540 200", "up", "wait 0.5");
            Assert.Contains("Text StrikesValue: 2. Tap To Shoot", player.Show());
            // A tap with no drag throws, and six seconds let the lane settle. The counter stays at
            // 1, the next lane waits for input with 3 pins standing, and the tutorial flag is
            // still false.
            player.Do("down 540 400", "up", "wait 6");

            string screen = player.Show();
            Assert.Contains("Text StrikesValue: 1", screen);
            Assert.Contains("Lane GameB: input WaitingInput", screen);
            Assert.Contains("Pins: 3 standing, 0 down", screen);
            Assert.False(DataManager.Instance.HasDoneTutorial);

            // A real throw after the tutorial lane raises the counter to 2, removes the hint and
            // sets the tutorial flag.
            player.ThrowStraight();
            player.Do("wait 6");

            screen = player.Show();
            Assert.Contains("Text StrikesValue: 2", screen);
            Assert.DoesNotContain("Drag to Aim", screen);
            Assert.True(DataManager.Instance.HasDoneTutorial);
        }
    }

    [Fact]
    public void BallCrossingADiamondAddsItToTheHud()
    {
        using (Player player = new Player())
        {
            player.ThrowStraight();
            string printed = player.Do("wait 2");

            Assert.Contains("[Sound] DiamondPickup", printed);
            Assert.Contains("Text DiamondsValue: 1", player.Show());

            // Moving a pin onto a diamond the ball already took must not add another one, so the
            // saved total stays at 1.
            Diamond diamond = GameManager.Instance.CurrentGame.Diamonds1[0];
            GameManager.Instance.CurrentGame.PinPool.Pins[0].transform.position = diamond.transform.position;
            player.Do("wait 1");
            Assert.Equal(1, DataManager.Instance.Diamonds);
        }
    }

    [Fact]
    public void MissesSpendRetriesThenTheContinueOfferResumesTheLane()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            // The 20 diamonds pay for the continue, which costs 5 here, as the final total of 15
            // shows.
            DataManager.Instance.AddDiamonds(20);

            player.ThrowWide();
            player.Do("wait 5");
            // Each wide throw spends one retry, so after the first miss 2 of the 3 remain.
            Assert.Contains("Retry images: 2", player.Show());
            player.ThrowWide();
            player.Do("wait 5");
            player.ThrowWide();
            // The third miss spends the last retry and brings up the continue offer. The wait is
            // only 4 seconds so that its countdown is still running.
            player.Do("wait 4");

            string screen = player.Show();
            Assert.Contains("Screens: HUD, GameOverContinue", screen);
            Assert.Contains("Text ContinueCountdown: ", screen);

            player.Do("click ContinueDiamondsButton");

            screen = player.Show();
            // The trailing newline checks that HUD is the only screen left.
            Assert.Contains("Screens: HUD\n", screen);
            Assert.Contains("input WaitingInput", screen);
            Assert.Equal(15, DataManager.Instance.Diamonds);
        }
    }

    [Fact]
    public void CountdownEndsInGameOverThenRestartShowsTheNewBest()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            player.ThrowStraight();
            player.Do("wait 6");
            // One strike and then three misses set a best of 1 and use up the retries. The extra 7
            // seconds let the continue countdown run out into the plain game over screen.
            for (int i = 0; i < 3; i++)
            {
                player.ThrowWide();
                player.Do("wait 5");
            }
            player.Do("wait 7");

            string screen = player.Show();
            Assert.Contains("Screens: HUD, GameOver", screen);
            Assert.Contains("Text GameOverStrikes: 1", screen);
            Assert.Contains("Text GameOverBest: 1", screen);
            // Lives drop from the starting 5 to 4 once the run ends.
            Assert.Equal(4, DataManager.Instance.Lives);

            player.Do("click GameOverRestartButton", "wait 1");

            screen = player.Show();
            Assert.Contains("Screens: HUD, Welcome", screen);
            Assert.Contains("Text BestValue: 1", screen);
            Assert.Contains("Text LivesValue: 4", screen);
        }
    }
}
