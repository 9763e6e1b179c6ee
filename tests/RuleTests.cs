/*
 * Tests of game rules: the trajectory dots against the real ball path, how many retries a player
 * gets, which level group is picked for a strike count, moving pins, pins falling off the lane,
 * and what happens after a strike. Some tests reach into live objects through their singletons or
 * FindObjectOfType, then let time pass through the Player harness. Player.Host.Frames steps single
 * frames where the test needs one sample per frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void DotsPreviewTheCurvedPathTheBallTakes()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            // A drag up and release, then a second press dragged sideways to x 600. The sideways
            // part makes the curve force's x positive.
            player.Do("down 540 400", "move 540 300", "move 540 200", "up", "down 540 400", "move 600 400");
            // Only active dots count, and the whole DotsAmount must be showing while aiming.
            Vector3[] dots = TrajectoryDesigner.Instance.DotsParent.Cast<Transform>().Where(d => d.gameObject.activeSelf).Select(d => d.position).ToArray();
            Assert.Equal(TrajectoryDesigner.Instance.DotsAmount, dots.Length);
            Assert.True(InputManager.Instance.CurveForceVector.x > 0f);

            player.Do("up");
            Rigidbody ball = GameManager.Instance.CurrentGame.BowlingBall.Rigidbody;
            // At release the ball's velocity is exactly a tenth of the aim force.
            Assert.Equal(InputManager.Instance.ForceVector * 0.1f, ball.velocity);
            List<Vector3> path = new List<Vector3>();
            // The loop samples the ball's position once per frame for 90 frames.
            for (int i = 0; i < 90; i++)
            {
                player.Host.Frames(1);
                path.Add(ball.position);
            }

            foreach (Vector3 dot in dots)
            {
                // Each dot must lie within 0.1 of some sampled position on the x-z plane. Height
                // is ignored.
                Assert.Contains(path, p => new Vector2(p.x - dot.x, p.z - dot.z).magnitude < 0.1f);
            }
            // The rightward curve leaves the ball past x 0.05 by the last sample.
            Assert.True(path.Last().x > 0.05f);
        }
    }

    [Fact]
    public void RetriesAreThreeUntilTheBestReachesHighscoreTo1Retry()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            player.ThrowWide();
            player.Do("wait 5");
            Assert.Contains("Retry images: 2", player.Show());

            // Once the best reaches the HighscoreTo1Retry threshold, a relaunch gives only one
            // retry. A single miss then opens the continue offer instead of leaving 2 of 3
            // retries.
            DataManager.Instance.StrikesBest = GameManager.Instance.HighscoreTo1Retry;
            player.Launch();
            player.ThrowWide();
            player.Do("wait 5");
            Assert.Contains("Screens: HUD, GameOverContinue", player.Show());
        }
    }

    [Fact]
    public void LevelsAreChosenByStrikeRangeAndOtherwiseFromTheLaterRanges()
    {
        using (Player player = new Player())
        {
            LevelManager levels = Object.FindObjectOfType<LevelManager>();
            // With debug on, RandomizePins prints the name of the group it chose, which the
            // assertions read.
            levels.IsDebugEnabled = true;

            // Strike 7 lies in the 5-9 range, so that group is chosen.
            levels.CurrentStrike = 7;
            Assert.Contains("Group Strikes-5-9 ", player.Do("call LevelManager LevelManager.RandomizePins"));

            levels.CurrentStrike = 50;
            // Strike 50 lies past all three named ranges. Over 12 draws the picks come from the
            // 5-9 and 10-19 groups, and the 0-4 group never appears.
            string printed = string.Join("\n", Enumerable.Range(0, 12).Select(i => player.Do("call LevelManager LevelManager.RandomizePins")));
            Assert.DoesNotContain("Group Strikes-0-4 ", printed);
            Assert.Contains("Group Strikes-5-9 ", printed);
            Assert.Contains("Group Strikes-10-19 ", printed);

            player.Launch();
            levels = Object.FindObjectOfType<LevelManager>();
            // The loop makes PurpleDiamondsCounter calls in a row with the purple diamond hidden
            // before each. It must be showing after the last one.
            for (int i = 2; i <= GameManager.Instance.PurpleDiamondsCounter + 1; i++)
            {
                Assert.False(GameManager.Instance.CurrentGame.Diamonds2[0].gameObject.activeSelf);
                player.Do("call LevelManager LevelManager.RandomizePins");
            }
            Assert.True(GameManager.Instance.CurrentGame.Diamonds2[0].gameObject.activeSelf);
        }
    }

    [Fact]
    public void AMovingPinGoesToAndFroOnAClearPath()
    {
        using (Player player = new Player())
        {
            LevelManager levels = Object.FindObjectOfType<LevelManager>();
            // Picks the first level across all configs that has a pin with a move destination.
            Level moving = levels.LevelsConfig.SelectMany(c => c.Levels).First(l => l.PinsTransformPositions.Any(p => p.MoveDest != null));
            Game game = GameManager.Instance.CurrentGame;
            // Clearing the three obstacles leaves the pin's path empty.
            game.MovingObstacle = game.HalfCircle = game.RotatingWall = null;
            levels.Randomize(game, 12, moving);
            Pin pin = GameManager.Instance.CurrentGame.PinPool.Pins.First(p => p.Move);
            float start = pin.transform.localPosition.x;
            player.Do("wait 1.5");
            // After 1.5 seconds the pin is 0.3 to the left in local x. After another 1.5 seconds
            // it is back at its start, compared to two decimals.
            Assert.Equal(start - 0.3f, pin.transform.localPosition.x, 2);
            player.Do("wait 1.5");
            Assert.Equal(start, pin.transform.localPosition.x, 2);
        }
    }

    [Fact]
    public void PinsPushedIntoTheGutterOrThePinKillerFallAndCompleteTheLevel()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            player.ThrowWide();
            Pin[] pins = GameManager.Instance.CurrentGame.PinPool.Pins.Where(p => p.gameObject.activeSelf).ToArray();
            for (int i = 0; i < pins.Length; i++)
            {
                // The first pin is pushed sideways and every other pin forward. One second later
                // all must be down, the level complete, and one strike counted.
                pins[i].RigidBody.velocity = i == 0 ? Vector3.right * 3f : Vector3.forward * 3f;
            }
            player.Do("wait 1");

            Assert.All(pins, p => Assert.True(p.IsDown));
            Assert.True(GameManager.Instance.IsLevelCompleted);
            Assert.Equal(1, DataManager.Instance.CurrentStrikes);
        }
    }

    [Fact]
    public void NoMissIsReportedAfterAStrike()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            player.ThrowStraight();
            // 2.5 seconds are enough for the strike to complete the level.
            player.Do("wait 2.5");
            Assert.True(GameManager.Instance.IsLevelCompleted);

            // Four more seconds pass the time a miss would show. All 3 retry images remain, no
            // continue offer appears, and the strike count stays 1.
            player.Do("wait 4");
            string screen = player.Show();
            Assert.Contains("Retry images: 3", screen);
            Assert.DoesNotContain("GameOverContinue", screen);
            Assert.Equal(1, DataManager.Instance.CurrentStrikes);
        }
    }
}
