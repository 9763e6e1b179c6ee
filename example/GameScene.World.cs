/*
 * Builds the world objects: a game root holding the lanes, input plane, gutters, pin killer,
 * game-over triggers, ten pooled pins, diamonds and four obstacles; the ball; the trajectory dots;
 * and a LevelManager whose levels are marker objects for pins, diamonds and obstacles. Every
 * skinnable object gets one child per skin, with only the first skin active, and every obstacle
 * and diamond starts inactive. Level pin positions come from the ten-pin table through deck, which
 * places each offset on the pin deck.
 */
using System.Collections.Generic;
using PocketPins;
using UnityEngine;
using static Builder;

/// <summary>
/// The game's scene, built in code. Lanes run along +z from the ball at z 0 to the pins at z 10 to
/// 11; the camera looks down the lane from behind the ball.
/// </summary>
public static partial class GameScene
{
    public const string k_Name = "Game";
    /// <summary>
    /// Layers given to the input plane, pins, ball and gutters.
    /// </summary>
    public const int k_InputLayer = 31;
    public const int k_PinsLayer = 8;
    public const int k_BallLayer = 9;
    public const int k_GutterLayer = 10;
    public const float k_BallRadius = 0.11f;
    public const float k_PinRadius = 0.1f;
    public const float k_PinDeckZ = 10f;
    public const float k_LaneHalfWidth = 0.6f;

    public static readonly string[] BallSkins = { "ClassicBall", "FireBall", "IceBall" };
    public static readonly string[] PinSkins = { "ClassicPins", "GoldPins", "NeonPins" };
    public static readonly string[] LaneSkins = { "ClassicLane", "WoodLane", "NeonLane" };

    private static Game buildGame(string i_Name, Vector3 i_Position, BowlingBall i_Ball, int i_Diamonds)
    {
        GameObject root = Make(i_Name, null, i_Position);
        Game game = root.Add<Game>();
        game.BowlingBall = i_Ball;
        game.BowlingBallParent = Make("BallParent", root.transform).transform;

        GameObject lanes = Make("Lanes", root.transform);
        foreach (string skin in LaneSkins)
        {
            // One child per lane skin; the Make flag activates only the first, ClassicLane.
            Make(skin, lanes.transform, Vector3.zero, skin == LaneSkins[0]).Add<MeshRenderer>();
        }

        // A thin trigger on the input layer just under the lane, 10 wide and 30 long. Centred at z
        // 5, it covers z -10 to 20.
        GameObject plane = Make("InputPlane", root.transform, new Vector3(0f, -0.1f, 5f));
        plane.layer = k_InputLayer;
        Box(plane, new Vector3(10f, 0.02f, 30f), true);

        foreach (float side in new[] { -1f, 1f })
        {
            // Gutters sit at x ±0.75, which is the lane half-width plus half their own 0.3 width,
            // so each covers 0.6 to 0.9 from the centre line. They are solid rather than triggers
            // and run from z -2 to 14.
            GameObject gutter = Make(side < 0 ? "GutterLeft" : "GutterRight", root.transform, new Vector3(side * (k_LaneHalfWidth + 0.15f), 0.2f, 6f));
            gutter.tag = Tags.LaneSide;
            gutter.layer = k_GutterLayer;
            Box(gutter, new Vector3(0.3f, 0.4f, 16f), false);
        }

        GameObject killer = Make("PinKiller", root.transform, new Vector3(0f, 0.2f, 12.2f));
        killer.tag = Tags.PinKiller;
        killer.Add<PinKiller>();
        // The trigger is as wide as the lane (1.2) and spans z 11.9 to 12.5, just past the back
        // pin row at z 10.78.
        Box(killer, new Vector3(2 * k_LaneHalfWidth, 0.4f, 0.6f), true);

        // Four game-over triggers box in the play area: one past the pin killer at z 13.5, one
        // behind the ball's start at z -1.5, and two at x ±2.5 along the lane.
        GameObject floor = Make("GameOverFloor", root.transform, new Vector3(0f, 0.2f, 13.5f));
        floor.Add<GameOverFloor>();
        Box(floor, new Vector3(4f, 1f, 1f), true);
        GameObject backFloor = Make("GameOverFloorBack", root.transform, new Vector3(0f, 0.2f, -1.5f));
        backFloor.Add<GameOverFloor>();
        Box(backFloor, new Vector3(4f, 1f, 1f), true);
        foreach (float side in new[] { -1f, 1f })
        {
            GameObject sideFloor = Make(side < 0 ? "GameOverFloorLeft" : "GameOverFloorRight", root.transform, new Vector3(side * 2.5f, 0.2f, 6f));
            sideFloor.Add<GameOverFloor>();
            Box(sideFloor, new Vector3(1f, 1f, 16f), true);
        }

        GameObject pool = Make("PinPool", root.transform);
        game.PinPool = pool.Add<PinPool>();
        List<Pin> pins = new List<Pin>();
        for (int i = 0; i < 10; i++)
        {
            // All ten pins start at the deck origin, (0, 0.11, 10). Their height uses the ball
            // radius, the same height deck gives to level markers.
            GameObject go = Make(string.Format("Pin-{0}", i + 1), pool.transform, new Vector3(0f, k_BallRadius, k_PinDeckZ));
            go.tag = Tags.Pin;
            go.layer = k_PinsLayer;
            Rigidbody body = go.Add<Rigidbody>();
            // Gravity is off and drag is 1; collisions use a 0.1 sphere instead of a pin-shaped
            // collider.
            body.useGravity = false;
            body.mass = 1.5f;
            body.drag = 1f;
            go.Add<SphereCollider>().radius = k_PinRadius;
            foreach (string skin in PinSkins)
            {
                Make(skin, go.transform, Vector3.zero, skin == PinSkins[0]).Add<MeshRenderer>();
            }
            Pin pin = go.Add<Pin>();
            pin.RigidBody = body;
            pins.Add(pin);
        }
        game.PinPool.Pins = pins.ToArray();
        // The number of pins to hit equals the pool size, 10.
        game.PinsNumberToHit = pins.Count;

        // Creates i_Diamonds value-1 diamonds, each given text number i (Diamond-A1 uses 0); zero
        // gives an empty array. The single value-5 diamond uses text number 3.
        game.Diamonds1 = new Diamond[i_Diamonds];
        for (int i = 0; i < i_Diamonds; i++)
        {
            game.Diamonds1[i] = buildDiamond(string.Format("Diamond-A{0}", i + 1), root.transform, 1, i);
        }
        game.Diamonds2 = new[] { buildDiamond("Diamond-B1", root.transform, 5, 3) };

        // Each obstacle starts inactive at (0, 0.25, 6). The plain wall's box is on its root; the
        // other obstacles keep theirs on a child.
        game.Obstacle = Make("Wall", root.transform, new Vector3(0f, 0.25f, 6f), false);
        game.Obstacle.tag = Tags.Wall;
        Box(game.Obstacle, new Vector3(0.4f, 0.5f, 0.2f), false);

        // The moving wall's collider is on a child Mesh object, which MovingWall receives as
        // MeshTransform, with an end x of 0.8 and a 1.5 s animation.
        game.MovingObstacle = Make("MovingWall", root.transform, new Vector3(0f, 0.25f, 6f), false);
        game.MovingObstacle.tag = Tags.MovingWall;
        GameObject movingMesh = Make("Mesh", game.MovingObstacle.transform);
        Box(movingMesh, new Vector3(0.4f, 0.5f, 0.2f), false);
        MovingWall moving = game.MovingObstacle.Add<MovingWall>();
        moving.MeshTransform = movingMesh.transform;
        moving.EndXPosition = 0.8f;
        moving.AnimationTime = 1.5f;

        // The arc box is offset 0.4 forward from its pivot. The rotating wall also uses a
        // HalfCircle component, with 3 s instead of 4 s.
        game.HalfCircle = Make("HalfCircle", root.transform, new Vector3(0f, 0.25f, 6f), false);
        GameObject arc = Make("Arc", game.HalfCircle.transform, new Vector3(0f, 0f, 0.4f));
        Box(arc, new Vector3(0.8f, 0.5f, 0.1f), false);
        game.HalfCircle.Add<HalfCircle>().AnimationTime = 4f;

        game.RotatingWall = Make("RotatingWall", root.transform, new Vector3(0f, 0.25f, 6f), false);
        game.RotatingWall.tag = Tags.RotatingWall;
        GameObject blade = Make("Blade", game.RotatingWall.transform);
        Box(blade, new Vector3(1f, 0.5f, 0.1f), false);
        game.RotatingWall.Add<HalfCircle>().AnimationTime = 3f;
        return game;
    }

    private static Diamond buildDiamond(string i_Name, Transform i_Parent, int i_Value, int i_TextNumber)
    {
        // Diamonds start inactive at (0, 0.2, 5) with a 0.25 trigger sphere, and their burst
        // particles also start inactive.
        GameObject go = Make(i_Name, i_Parent, new Vector3(0f, 0.2f, 5f), false);
        go.Add<SphereCollider>().isTrigger = true;
        go.GetComponent<SphereCollider>().radius = 0.25f;
        Diamond diamond = go.Add<Diamond>();
        diamond.Value = i_Value;
        diamond.DiamondTextNumber = i_TextNumber;
        diamond.PlaySound = true;
        diamond.MeshRenderer = Make("Model", go.transform).Add<MeshRenderer>();
        diamond.ParticleSystem = Particles("Burst", go.transform);
        diamond.ParticleSystem.gameObject.SetActive(false);
        return diamond;
    }

    private static BowlingBall buildBall()
    {
        // The ball starts at the lane origin, resting at its own radius. It is kinematic with
        // gravity off, and its skins hang under a separate Model child.
        GameObject go = Make("BowlingBall", null, new Vector3(0f, k_BallRadius, 0f));
        go.tag = Tags.Player;
        go.layer = k_BallLayer;
        Rigidbody body = go.Add<Rigidbody>();
        body.useGravity = false;
        body.mass = 7f;
        body.isKinematic = true;
        go.Add<SphereCollider>().radius = k_BallRadius;
        BowlingBall ball = go.Add<BowlingBall>();
        ball.Rigidbody = body;
        ball.ModelTransform = Make("Model", go.transform).transform;
        foreach (string skin in BallSkins)
        {
            Make(skin, ball.ModelTransform, Vector3.zero, skin == BallSkins[0]).Add<MeshRenderer>();
        }
        return ball;
    }

    private static TrajectoryDesigner buildDots()
    {
        GameObject go = Make("TrajectoryDesigner", null, new Vector3(0f, 0f, 0f));
        TrajectoryDesigner dots = go.Add<TrajectoryDesigner>();
        // The dots parent and all ten dots start inactive; DotsTrajectoryBolding gets their
        // renderers in order, Dot-1 to Dot-10.
        GameObject parent = Make("DotsParent", go.transform, Vector3.zero, false);
        List<MeshRenderer> renderers = new List<MeshRenderer>();
        for (int i = 0; i < 10; i++)
        {
            renderers.Add(Make(string.Format("Dot-{0}", i + 1), parent.transform, Vector3.zero, false).Add<MeshRenderer>());
        }
        parent.Add<DotsTrajectoryBolding>().Renderers = renderers.ToArray();
        dots.DotsParent = parent.transform;
        dots.DotsTutorialStages = new[]
        {
            Make("TutorialDots-1", go.transform, Vector3.zero, false),
            Make("TutorialDots-2", go.transform, Vector3.zero, false),
            Make("TutorialDots-3", go.transform, Vector3.zero, false)
        };
        dots.DotsMaterial = Material("Dots");
        dots.InitDistance = 5;
        dots.DotsOffset = 6;
        dots.DotsAmount = 6;
        dots.YOffset = 0.01f;
        dots.SizeMultiplier = 0.95f;
        return dots;
    }

    #region Levels

    /// <summary>
    /// Offsets from the head pin: rows are 0.26 apart in z and pins are 0.3 apart in x. Index 0 is
    /// the head pin, 1 and 2 form the second row, 3 to 5 the third row, and 6 to 9 the back row.
    /// </summary>
    private static readonly Vector3[] s_TenPins =
    {
        new Vector3(0f, 0f, 0f),
        new Vector3(-0.15f, 0f, 0.26f), new Vector3(0.15f, 0f, 0.26f),
        new Vector3(-0.3f, 0f, 0.52f), new Vector3(0f, 0f, 0.52f), new Vector3(0.3f, 0f, 0.52f),
        new Vector3(-0.45f, 0f, 0.78f), new Vector3(-0.15f, 0f, 0.78f), new Vector3(0.15f, 0f, 0.78f), new Vector3(0.45f, 0f, 0.78f)
    };

    /// <summary>
    /// Offset x is kept, y is replaced by the ball radius, and z is added to the deck position;
    /// index 9 becomes (0.45, 0.11, 10.78). The offset's own y is ignored.
    /// </summary>
    private static Vector3 deck(Vector3 i_Offset) { return new Vector3(i_Offset.x, k_BallRadius, k_PinDeckZ + i_Offset.z); }

    /// <summary>
    /// A level's markers, in the pin pool's frame: pins, diamonds and at most one obstacle.
    /// </summary>
    private static Level buildLevel(string i_Name, Transform i_Parent, Vector3[] i_Pins, Vector3[] i_Diamonds, string i_Obstacle = null, int i_MovingPin = -1, int i_RotatingPin = -1)
    {
        GameObject go = Make(i_Name, i_Parent);
        Level level = go.Add<Level>();
        List<PinPos> pins = new List<PinPos>();
        // Markers are named Pin-1 upward and placed through deck, so each entry of i_Pins is an
        // offset from the head pin.
        for (int i = 0; i < i_Pins.Length; i++)
        {
            GameObject marker = Make(string.Format("Pin-{0}", i + 1), go.transform, deck(i_Pins[i]));
            marker.Add<MeshFilter>();
            marker.Add<MeshRenderer>();
            PinPos pos = marker.Add<PinPos>();
            // The default -1 matches no index. The chosen moving pin gets a MoveDest child 0.3 to
            // its left, and a rotating pin gets a RotatePivot 0.15 ahead; one index may get both.
            if (i == i_MovingPin)
            {
                GameObject dest = Make("MoveDest", marker.transform, new Vector3(-0.3f, 0f, 0f));
                dest.Add<MeshRenderer>();
                pos.MoveDest = dest.Add<PinPos>();
            }
            if (i == i_RotatingPin)
            {
                GameObject pivot = Make("RotatePivot", marker.transform, new Vector3(0f, 0f, 0.15f));
                pivot.Add<MeshRenderer>();
                pos.RotatePivot = pivot.Add<PinPos>();
            }
            pins.Add(pos);
        }
        level.PinsTransformPositions = pins.ToArray();

        List<Transform> diamonds = new List<Transform>();
        for (int i = 0; i < i_Diamonds.Length; i++)
        {
            // Diamond positions are used as given, not passed through deck.
            GameObject marker = Make(string.Format("Diamond-{0}", i + 1), go.transform, i_Diamonds[i]);
            marker.Add<MeshRenderer>();
            diamonds.Add(marker.transform);
        }
        level.Diamond1 = diamonds.ToArray();
        // Every level gets the purple marker at (0, 0.2, 8), whatever its other diamonds are.
        GameObject purple = Make("DiamondPurple", go.transform, new Vector3(0f, 0.2f, 8f));
        purple.Add<MeshRenderer>();
        level.Diamond2 = new[] { purple.transform };

        if (i_Obstacle != null)
        {
            // The marker starts at (0.35, 0.25, 6), which only the Wall case keeps; the other
            // cases move it, and each case sets its own level field.
            GameObject marker = Make(i_Obstacle + "Position", go.transform, new Vector3(0.35f, 0.25f, 6f));
            marker.Add<MeshRenderer>();
            switch (i_Obstacle)
            {
                case "Wall":
                    marker.tag = Tags.Wall;
                    level.ObstaclePosition = marker.transform;
                    break;
                case "MovingWall":
                    marker.tag = Tags.MovingWall;
                    marker.transform.localPosition = new Vector3(-0.4f, 0.25f, 6.5f);
                    level.MovingObstaclePosition = marker.transform;
                    break;
                // The half-circle marker gets no tag.
                case "HalfCircle":
                    marker.transform.localPosition = new Vector3(0.5f, 0.25f, 6f);
                    level.HalfCirclePosition = marker.transform;
                    break;
                // Any name other than the three above, RotatingWall included, gives a rotating
                // wall marker.
                default:
                    marker.tag = Tags.RotatingWall;
                    marker.transform.localPosition = new Vector3(0.9f, 0.25f, 7f);
                    level.RotatingWallPosition = marker.transform;
                    break;
            }
        }
        return level;
    }

    private static Vector3[] pins(params int[] i_Indices)
    {
        List<Vector3> result = new List<Vector3>();
        // Indices must be 0 to 9; pins(0, 4) gives the head pin and the middle of the third row.
        foreach (int index in i_Indices)
        {
            result.Add(s_TenPins[index]);
        }
        return result.ToArray();
    }

    private static LevelConfig buildConfig(string i_Name, Transform i_Parent, int i_Min, int i_Max)
    {
        LevelConfig config = Make(i_Name, i_Parent).Add<LevelConfig>();
        config.Min = i_Min;
        config.Max = i_Max;
        return config;
    }

    private static LevelManager buildLevels()
    {
        GameObject go = Make("LevelManager", null, new Vector3(0f, 0f, 0f));
        LevelManager manager = go.Add<LevelManager>();
        manager.PinsLevelEditorMesh = new Mesh { name = "PinEditor" };
        manager.PinMaterial = Material("Pin");
        manager.PinDestMaterial = Material("PinDest");
        manager.ObstacleMaterial = Material("Obstacle");
        manager.Diamond1Material = Material("Diamond1");
        manager.Diamond2Material = Material("Diamond2");

        // Two diamond layouts shared by the levels: one centred diamond, or one centred at z 4
        // plus one to the right at z 7.
        Vector3[] straightDiamonds = { new Vector3(0f, 0.2f, 5f) };
        Vector3[] sideDiamonds = { new Vector3(0f, 0.2f, 4f), new Vector3(0.3f, 0.2f, 7f) };

        GameObject tutorial = Make("Tutorial", go.transform);
        manager.TutorialLevel = new[]
        {
            buildLevel("Tutorial-1", tutorial.transform, pins(0, 4), straightDiamonds),
            buildLevel("Tutorial-2", tutorial.transform, pins(0, 1, 2), straightDiamonds),
            buildLevel("Tutorial-3", tutorial.transform, pins(0, 1, 2, 4), straightDiamonds)
        };

        // Strike ranges 0-4, 5-9 and 10-19 follow each other without gaps. Each level takes its
        // pin indices, a diamond layout, and at most one obstacle or pin motion.
        LevelConfig easy = buildConfig("Strikes-0-4", go.transform, 0, 4);
        easy.Levels.Add(buildLevel("Level-1", easy.transform, pins(0, 4), straightDiamonds));
        easy.Levels.Add(buildLevel("Level-2", easy.transform, pins(0, 1, 2), sideDiamonds));
        easy.Levels.Add(buildLevel("Level-3", easy.transform, pins(0, 2, 4), straightDiamonds));

        LevelConfig walls = buildConfig("Strikes-5-9", go.transform, 5, 9);
        walls.Levels.Add(buildLevel("Level-1", walls.transform, pins(0, 1, 2), sideDiamonds, "Wall"));
        walls.Levels.Add(buildLevel("Level-2", walls.transform, pins(0, 4), straightDiamonds, "MovingWall"));

        LevelConfig hard = buildConfig("Strikes-10-19", go.transform, 10, 19);
        hard.Levels.Add(buildLevel("Level-1", hard.transform, pins(0, 1, 2), sideDiamonds, "HalfCircle"));
        hard.Levels.Add(buildLevel("Level-2", hard.transform, pins(0, 4), straightDiamonds, "RotatingWall"));
        // The last two hard levels have no obstacle. The moving and rotating indices count within
        // the level's own pin list: in Level-3, index 1 is table pin 1, the left of the second
        // row, and in Level-4 it is table pin 4, the middle of the third row.
        hard.Levels.Add(buildLevel("Level-3", hard.transform, pins(0, 1, 2), straightDiamonds, null, 1));
        hard.Levels.Add(buildLevel("Level-4", hard.transform, pins(0, 4), straightDiamonds, null, -1, 1));

        manager.LevelsConfig = new[] { easy, walls, hard };
        return manager;
    }

    #endregion
}
