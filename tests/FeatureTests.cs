/*
 * Feature tests that run the game through a Player: draw-mode throws, bonus and gift lanes, lives
 * and their refill timer, continuing from a high score, skipping a level, and undoing the first
 * aim. Each test skips the tutorial and then mixes pointer commands ("down x y", "move x y",
 * "up"), clicks and waits. Where the code gives no quicker way to reach a case, it sets
 * DataManager values directly. The checks read the text from Show, which lists screens, lane input
 * states and label texts, and also read the manager singletons. An x of 540 is half the stub's
 * default screen width of 1080, so the traces run up the middle of the screen.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FeatureTests
{
    [Fact]
    public void DrawModeThrowsAlongTheTraceAndASharpTurnThrowsAtOnce()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            player.Do("click SettingsButton", "click DrawButton", "click SettingsCloseButton");
            Assert.Equal(InputMode.Draw, DataManager.Instance.InputMode);

            Rigidbody ball = GameManager.Instance.CurrentGame.BowlingBall.Rigidbody;
            // A trace from y 400 to 700 while the pointer is still held must not yet throw. The
            // throw comes only when the trace goes on to 800 and the pointer is lifted.
            player.Do("down 540 400", "move 540 500", "move 540 600", "move 540 700");
            Assert.Equal(Vector3.zero, ball.velocity);
            player.Do("move 540 800", "up");
            Assert.True(ball.velocity.z > 2.5f);

            player.Do("click RestartButton", "wait 1");
            ball = GameManager.Instance.CurrentGame.BowlingBall.Rigidbody;
            // Going back from 700 to 500 is a sharp turn, and it is expected to throw while the
            // pointer is still held.
            player.Do("down 540 400", "move 540 500", "move 540 600", "move 540 700", "move 540 500");
            Assert.True(ball.velocity.z > 2.5f);

            DataManager.Instance.Lives = 0;
            // The "up" is needed because the pointer is still held from the previous trace. The
            // stub Input flags a new press only when the pointer goes from lifted to held, so
            // without it the next "down" would not count as a press.
            player.Do("up", "click RestartButton", "wait 1");
            ball = GameManager.Instance.CurrentGame.BowlingBall.Rigidbody;
            player.Do("down 540 400", "move 540 500", "move 540 600", "move 540 700", "move 540 800", "up");
            // With no lives left, a full trace and lift must leave the ball still.
            Assert.Equal(Vector3.zero, ball.velocity);
        }
    }

    [Fact]
    public void BonusLaneOpensAfterTheSetLevelsAndItsMissCountsAsALevel()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            // Lowering this value to 1 makes the bonus lane open after a single strike.
            GameManager.Instance.InGameGiftShowValue = 1;
            player.ThrowStraight();
            player.Do("wait 6");
            string screen = player.Show();
            Assert.Contains("Text BonusText: It's Bonus Time!", screen);
            Assert.Contains("Lane GiftGame: input WaitingInput", screen);

            // A miss on the bonus lane returns to GameA with all 3 retries, and it does not end
            // the game.
            player.ThrowWide();
            player.Do("wait 7");
            screen = player.Show();
            Assert.Contains("Lane GameA: input WaitingInput", screen);
            Assert.Contains("Retry images: 3", screen);
            Assert.DoesNotContain("GameOver", screen);
        }
    }

    [Fact]
    public void TimedGiftOpensTheGiftLaneSummaryOneMoreAndReminder()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            Assert.Contains("Text GiftTimer: CLAIM", player.Show());

            player.Do("click GiftButton", "wait 2");
            string screen = player.Show();
            Assert.Contains("Text BonusText: It's Gift Time!", screen);
            // After two seconds the hour-long gift timer reads 59:5x.
            Assert.Contains("Text GiftTimer: 59:5", screen);
            Assert.Contains("Lane GiftGame: input WaitingInput", screen);
            Assert.Contains(" 0 down", screen);

            // A wide throw on the gift lane knocks nothing down, so the summary shows 0 diamonds.
            player.ThrowWide();
            player.Do("wait 5");
            Assert.Contains("Screens: HUD, GiftSummary", player.Show());
            Assert.Contains("Text GiftSummaryDiamonds: 0", player.Show());

            player.Do("click GiftSummaryCloseButton");
            Assert.Contains("Screens: HUD, GiftOneMore", player.Show());
            player.Do("click OneMoreGiftButton");
            Assert.Contains("Screens: HUD\n", player.Show());

            // After a restart, the gift reminder appears. Allowing notifications schedules the
            // gift notification and stores the permission.
            player.Do("click RestartButton", "wait 1");
            Assert.Contains("Screens: HUD, Welcome, GiftReminder", player.Show());
            Assert.Contains("[Notification] \"Your gift is ready!\" due ", player.Do("click AllowNotificationsButton"));
            Assert.True(DataManager.Instance.IsNotificationAllowed);
        }
    }

    [Fact]
    public void WithoutLivesATouchOffersAVideoAndTheTimerRefillsAcrossRestarts()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            DataManager.Instance.Lives = 0;
            // A touch with no lives offers the video and leaves the input Idle. Watching the video
            // gives 3 lives.
            player.Do("down 540 400", "up");
            string screen = player.Show();
            Assert.Contains("Screens: HUD, Welcome, WatchVideoToAddLives", screen);
            Assert.Contains("input Idle", screen);

            player.Do("click AddLivesVideoButton");
            Assert.Contains("Text LivesValue: 3", player.Show());

            // One second until a new life. Thread.Sleep then waits 1.1 real seconds, past that
            // second, and the short simulated wait afterwards expects a fourth life.
            LivesTimer.Instance.SecondsUntilNewLife = 1;
            player.Do("call LivesTimer LivesTimer.AddTime");
            Assert.Contains("Text LifeTimer: 00:0", player.Show());
            player.Launch();
            Thread.Sleep(1100);
            player.Do("wait 0.1");
            Assert.Equal(4, DataManager.Instance.Lives);
            // At the full 5 lives, the stored time to the next life is expected to be empty within
            // 5.1 seconds, and the life timer is hidden.
            DataManager.Instance.Lives = 5;
            player.Do("wait 5.1");
            Assert.Equal(string.Empty, DataManager.Instance.GetString(eDataTypeString.TimeToNewLife));
            Assert.DoesNotContain("LifeTimer", player.Show());

            DataManager.Instance.Lives = 0;
            // With unlimited lives, the label reads 5 even though lives are 0, and a touch is
            // allowed to start aiming.
            DataManager.Instance.UnlimitedLives = true;
            player.Launch();
            Assert.Contains("Text LivesValue: 5", player.Show());
            player.Do("down 540 400", "up");
            Assert.Contains("input WaitingInput", player.Show());
        }
    }

    [Fact]
    public void ContinueFromHighScoreSetsTheBestAndSwitchesLanes()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            // A best of 5 and 30 diamonds: the continue is expected to cost 20. Paying leaves 10
            // diamonds, starts at 5 strikes on GameB with 1 retry image, and hides the lives
            // label.
            DataManager.Instance.StrikesBest = 5;
            DataManager.Instance.Diamonds = 30;
            player.Launch();
            player.Do("wait 2.2");
            string screen = player.Show();
            Assert.Contains("ContinueFromHighScore", screen);
            Assert.Contains("Text HighScoreDiamondsPrice: 20", screen);

            player.Do("click YesDiamondsButton", "wait 2");
            Assert.Equal(10, DataManager.Instance.Diamonds);
            Assert.Equal(5, DataManager.Instance.CurrentStrikes);
            screen = player.Show();
            Assert.Contains("Lane GameB: input WaitingInput", screen);
            Assert.Contains("Retry images: 1", screen);
            Assert.Contains("Text StrikesValue: 5", screen);
            Assert.DoesNotContain("LivesValue", screen);

            // With no lives, paying with diamonds is not enough: the test expects the offer to
            // watch a video for lives instead.
            DataManager.Instance.Lives = 0;
            DataManager.Instance.Diamonds = 30;
            player.Launch();
            player.Do("wait 2.2", "click YesDiamondsButton");
            Assert.Contains("WatchVideoToAddLives", player.Show());
        }
    }

    [Fact]
    public void SkipLevelWithDiamondsOrVideoMovesToTheNextLane()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            DataManager.Instance.Diamonds = 5;
            // Three misses use up the retries on GameA. Skipping then costs all 5 diamonds and
            // opens GameB with 3 retries.
            for (int i = 0; i < 3; i++)
            {
                player.ThrowWide();
                player.Do("wait 5");
            }
            player.Do("click SkipDiamondsButton", "wait 2");
            string screen = player.Show();
            Assert.Contains("Lane GameB: input WaitingInput", screen);
            Assert.Contains("Retry images: 3", screen);
            Assert.Equal(0, DataManager.Instance.Diamonds);

            player.ThrowWide();
            player.Do("wait 5");
            Assert.Contains("Retry images: 2", player.Show());
            // Two more misses use up GameB's retries, and skipping by video moves on to GameA.
            for (int i = 0; i < 2; i++)
            {
                player.ThrowWide();
                player.Do("wait 5");
            }
            player.Do("click SkipVideoButton", "wait 2");
            Assert.Contains("Lane GameA: input WaitingInput", player.Show());
        }
    }

    [Fact]
    public void UndoFirstShotShowsWhileAimingAndUndoesTheAim()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            Image undo = Player.Find("UndoButton").GetComponent<Image>();
            // A drag upward from y 400 to 200 and a lift is expected to set an aim without
            // throwing. This leaves the input in InputPhase with the undo button shown.
            player.Do("down 540 400", "move 540 300", "move 540 200", "up", "wait 1");
            Assert.True(undo.enabled);
            Assert.Equal(GameInputState.InputPhase, GameManager.Instance.CurrentInputState);

            float shownX = undo.transform.localPosition.x;
            player.Do("click UndoButton");
            Assert.Equal(GameInputState.WaitingInput, GameManager.Instance.CurrentInputState);
            Assert.Equal(Vector3.zero, InputManager.Instance.ForceVector);

            player.ThrowStraight();
            // After a throw, the undo button is expected 500 units to the right of where it was
            // shown, checked to one decimal place.
            player.Do("down 540 400", "up", "wait 1.5");
            Assert.Equal(shownX + 500f, undo.transform.localPosition.x, 1);
        }
    }
}
