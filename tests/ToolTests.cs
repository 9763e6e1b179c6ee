/*
 * Tests of the editor tools on the built scene, run with "call <object> <Type.Method> [argument]"
 * commands that print what the method returned or that the call was refused. The tests rebuild,
 * rename and validate level configs and levels, set names, images and costs, and let Reset methods
 * refill cleared references. A second test plays the trajectory prototype scene and checks that
 * each simulation's preview matches how its body moves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolTests
{
    [Fact]
    public void InspectorButtonsAndContextMenusWorkOnTheBuiltScene()
    {
        using (Player player = new Player())
        {
            // The call to the property setter is refused, so the flag stays false.
            Assert.Contains("[Call] refused", player.Do("call DataManager DataManager.set_IsNoAds True"));
            Assert.False(DataManager.Instance.IsNoAds);
            // Returned values are printed with two decimals.
            Assert.Contains("[Call] returned (0.00, 0.11, 10.00)", player.Do("call Pin-1 Transform.get_position"));

            LevelManager levels = Object.FindObjectOfType<LevelManager>();
            // Rebuilding, shuffling and setting materials keeps three configs, and pin markers get
            // the Pin material.
            player.Do("call LevelManager LevelManager.RebuildLevels", "call LevelManager LevelManager.ShuffleLevelsList", "call LevelManager LevelManager.SetMaterials");
            Assert.Equal(3, levels.LevelsConfig.Length);
            Assert.Equal("Pin", levels.LevelsConfig[2].Levels[0].PinsTransformPositions[0].GetComponent<MeshRenderer>().sharedMaterial.name);

            LevelConfig walls = levels.LevelsConfig[1];
            // Clearing one config's levels and rebuilding finds its two levels again. Names are
            // compared sorted because the shuffle reorders them.
            walls.Levels.Clear();
            player.Do("call Strikes-5-9 LevelConfig.RebuildLevels");
            Assert.Equal(2, walls.Levels.Count);
            player.Do("call Strikes-5-9 LevelConfig.SetLevelsNames", "call Strikes-5-9 LevelConfig.ShuffleLevel");
            Assert.Equal(new[] { "Level-1", "Level-2" }, walls.Levels.Select(l => l.name).OrderBy(n => n));

            Level wallLevel = walls.Levels.First(l => l.ObstaclePosition != null);
            wallLevel.name = "WallLevel";
            // With the obstacle reference cleared and the first child renamed,
            // SetPinsTransformPositions finds the obstacle by name and renames, tags and re-meshes
            // the pin markers.
            wallLevel.ObstaclePosition = null;
            wallLevel.transform.GetChild(0).name = "headpin";
            player.Do("call " + wallLevel.name + " Level.SetPinsTransformPositions");
            Assert.Equal("ObstaclePosition", wallLevel.ObstaclePosition.name);
            Assert.Equal(Tags.PinPosition, wallLevel.transform.GetChild(0).tag);
            Assert.Equal("Pin-1", wallLevel.PinsTransformPositions[0].name);
            Assert.Same(levels.PinsLevelEditorMesh, wallLevel.PinsTransformPositions[0].GetComponent<MeshFilter>().sharedMesh);

            // An empty pin list makes OnValidate print a request to set the reference.
            wallLevel.PinsTransformPositions = new PinPos[0];
            Assert.Contains("Please set PinsTransformPositions reference", player.Do("call " + wallLevel.name + " Level.OnValidate"));

            // These tools set diamond and pin names and store item images and costs.
            player.Do("call GameA Game.SetDiamondsName", "call PinPool PinPool.SetNames", "call StoreItems BallsPinsFlagsInfoUpdater.SetImagesAndCost");
            Assert.Equal("Diamond-A2", GameManager.Instance.GameA.Diamonds1[1].name);
            Assert.Equal("100", Player.Find("Cost-FireBall").GetComponent<Text>().text);

            // The gift tool reports that the gift isn't ready. With 3 lives, AddTime stores a time
            // for the next life.
            Assert.Contains("GIFT NOT READY", player.Do("call GiftButton Gift.EditorGift"));
            DataManager.Instance.Lives = 3;
            player.Do("call LivesTimer LivesTimer.AddTime", "call TrajectoryDesigner TrajectoryDesigner.CalculateTrajectory");
            Assert.NotEqual(string.Empty, DataManager.Instance.GetString(eDataTypeString.TimeToNewLife));

            LeaderboardUpdaterItem row = Player.Find("Row-1").GetComponent<LeaderboardUpdaterItem>();
            // After these references are cleared, Reset finds them again on the child named Name
            // and on the button's own component.
            row.DisplayName = null;
            PlayButtonSound sound = Player.Find("StoreButton").GetComponent<PlayButtonSound>();
            sound.Button = null;
            player.Do("call Row-1 LeaderboardUpdaterItem.Reset", "call StoreButton PlayButtonSound.Reset");
            Assert.Equal("Name", row.DisplayName.name);
            Assert.Same(Player.Find("StoreButton").GetComponent<Button>(), sound.Button);
        }
    }

    [Fact]
    public void TrajectoryPrototypesDrawTheirPreviewsAndMoveTheirBodies()
    {
        using (Player player = new Player())
        {
            player.Launch(PrototypeScene.k_Name);
            string screen = player.Show();
            // The debug path goes out to z 5.75 and back to 2.75 at x -3, height 0.5.
            Assert.Contains("Debug lines: (-3.00, 0.50, 0.00) -> (-3.00, 0.50, 5.75), (-3.00, 0.50, 5.75) -> (-3.00, 0.50, 2.75)", screen);

            player.Do("wait 0.1");
            LineRenderer line = Player.Find("Simulation2").GetComponent<LineRenderer>();
            // Simulation2's preview has fewer points than its maximum, all ahead of z 0.
            Assert.InRange(line.positionCount, 1, Player.Find("Simulation2").GetComponent<TrajectorySimulation2>().MaxPoints - 1);
            Assert.All(Enumerable.Range(0, line.positionCount), i => Assert.True(line.GetPosition(i).z > 0f));
            Assert.True(Player.Find("Simulation3Ghost").transform.position.z > 0f);

            // A frame in six runs no physics step; the click and the key are each tried on every frame.
            for (int frame = 0; frame < 6; frame++)
            {
                player.Launch(PrototypeScene.k_Name);
                player.Host.Frames(frame);
                // Pressing O fills Simulation4's preview up to its maximum point count.
                player.Do("key O", "wait 0.05");
                Assert.Equal(Player.Find("Simulation4").GetComponent<TrajectorySimulation4>().MaxPoints, Player.Find("Simulation4").GetComponent<LineRenderer>().positionCount);

                line = Player.Find("Simulation2").GetComponent<LineRenderer>();
                Vector3[] preview = Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i)).ToArray();
                player.Do("down 540 900");
                // fixedTime before the press and after the release gives the number of physics
                // steps run, and Simulation2 must sit on the preview point for that step. For
                // example, with 0.06 elapsed at a 0.02 step, steps is 3 and preview[2] is checked.
                float clickTime = Time.fixedTime;
                player.Do("up", "wait 0.05");
                int steps = (int)System.Math.Round((Time.fixedTime - clickTime) / Time.fixedDeltaTime);
                Assert.Equal(preview[steps - 1].z, Player.Find("Simulation2").transform.position.z, 3);
                Assert.True(Player.Find("Simulation3").transform.position.z > 0.01f);
                Assert.True(Player.Find("Simulation4").transform.position.z > 1f);
            }
        }
    }
}
