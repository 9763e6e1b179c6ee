/*
 * Builds the bowling game's scene by creating its objects in a fixed order and wiring each one to
 * the others it needs. It first sets the layer names and one collision rule, then creates the
 * managers for data, remote settings, sound, ads, purchases, lives and notifications, and then the
 * camera. Next come the shared ball, the trajectory dots, three Game objects and the levels. These
 * are handed to the lanes manager, the pin searcher, the game manager and the input manager. The
 * UI is built last, because it takes the game manager, the purchase manager, the ball and the
 * dots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Builder;

public static partial class GameScene
{
    /// <summary>
    /// Builds every object of the scene; the engine sends Awake and OnEnable afterwards, in this order.
    /// </summary>
    public static void Build()
    {
        LayerMask.Names[k_PinsLayer] = "Pins";
        LayerMask.Names[k_BallLayer] = "Ball";
        LayerMask.Names[k_GutterLayer] = "Gutter";
        // Bodies on the ball layer and bodies on the gutter layer pass through each other, so
        // nothing on the gutter layer physically stops the ball.
        Physics.IgnoreLayerCollision(k_BallLayer, k_GutterLayer);

        GameObject dataGo = Make("DataManager", null);
        dataGo.Add<DataManager>().IsPersistent = true;

        RemoteSettingsManager remote = Make("RemoteSettingsManager", null).Add<RemoteSettingsManager>();
        remote.MinHighScoreContinueDiamondsDefault = 10;
        remote.MaxHighScoreContinueDiamondsDefault = 30;

        SoundManager sound = Make("SoundManager", null).Add<SoundManager>();
        // Music, game effects, UI clicks and taunts each get their own AudioSource on a child of
        // the sound manager, so one channel can play while another is already playing.
        sound.MusicSource = Make("Music", sound.transform).Add<AudioSource>();
        sound.SFXGameAudioSource = Make("SFXGame", sound.transform).Add<AudioSource>();
        sound.SFXUIAudioSource = Make("SFXUI", sound.transform).Add<AudioSource>();
        sound.SFXTauntAudioSource = Make("SFXTaunt", sound.transform).Add<AudioSource>();
        sound.BowlingHitAboveThreeSFX = Clip("PinsCrash");
        sound.BowlingHitBelowEqualThreeSFX = Clip("PinsHit");
        sound.DiamondPickupSFX = Clip("DiamondPickup");
        sound.UIClickSFX = Clip("Click");
        // The win taunt holds two clips and the lose taunt holds one.
        sound.WOWTaunt = new[] { Clip("Wow"), Clip("Strike") };
        sound.LoseTaunt = new[] { Clip("Oops") };
        sound.HighScoreSFX = Clip("HighScore");

        Make("AdsMediationManager", null).Add<AdsMediationManager>();
        IAPManager iap = Make("IAPManager", null).Add<IAPManager>();
        LivesTimer livesTimer = Make("LivesTimer", null).Add<LivesTimer>();
        livesTimer.LivesToStartTimer = 4;
        Make("Notifications", null).Add<NotificationPocketPins>();

        // The camera sits 2.2 up and 2.6 behind the origin, where GameA is placed, and is pitched
        // 20 degrees downward.
        GameObject cameraGo = Make("Main Camera", null, new Vector3(0f, 2.2f, -2.6f));
        cameraGo.tag = "MainCamera";
        cameraGo.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
        Camera camera = cameraGo.Add<Camera>();
        CameraManager cameraManager = cameraGo.Add<CameraManager>();
        cameraManager.Camera = camera;
        cameraManager.BgColors = new[] { new Color(0.2f, 0.3f, 0.5f), new Color(0.4f, 0.2f, 0.4f), new Color(0.2f, 0.4f, 0.3f) };

        BowlingBall ball = buildBall();
        TrajectoryDesigner dots = buildDots();
        // All three games share the one ball. GameB and the gift game sit 20.1 to either side on x
        // and 17.3 ahead on z.
        Game gameA = buildGame("GameA", Vector3.zero, ball, 3);
        Game gameB = buildGame("GameB", new Vector3(20.1f, 0f, 17.3f), ball, 3);
        Game gift = buildGame("GiftGame", new Vector3(-20.1f, 0f, 17.3f), ball, 3);
        LevelManager levels = buildLevels();

        LanesManager lanes = Make("LanesManager", null).Add<LanesManager>();
        // Each Game must have a child named "Lanes" that has at least one child. Otherwise Find
        // returns null, or GetChild(0) throws, in the lines below.
        lanes.CurrGameLanesParent = gameA.transform.Find("Lanes");
        lanes.NextGameLanesParent = gameB.transform.Find("Lanes");
        lanes.GiftGameLanesParent = gift.transform.Find("Lanes");
        lanes.CurrGameActiveLane = lanes.CurrGameLanesParent.GetChild(0);
        lanes.NextGameActiveLane = lanes.NextGameLanesParent.GetChild(0);
        lanes.GiftGameActiveLane = lanes.GiftGameLanesParent.GetChild(0);

        // The box is as wide as the lane (twice k_LaneHalfWidth), 0.4 high and 1.4 deep. It is
        // centred at pin-radius height, 0.4 beyond k_PinDeckZ.
        GameObject searcher = Make("PinSearcher", null, new Vector3(0f, k_PinRadius, k_PinDeckZ + 0.4f));
        Box(searcher, new Vector3(2 * k_LaneHalfWidth, 0.4f, 1.4f), true);
        searcher.Add<PinSearcher>();

        GameManager game = Make("GameManager", null).Add<GameManager>();
        game.LevelManager = levels;
        // GameA starts out as the current game and GameB as the next one. The same objects are
        // stored under both fields.
        game.GameA = game.CurrentGame = gameA;
        game.GameB = game.NextGame = gameB;
        game.GiftGame = gift;
        game.GameOverParticles = Particles("StrikeParticles", game.transform);
        game.GameOverTextParticles = Particles("StrikeTextParticles", game.transform);
        game.Confetti = Particles("Confetti", game.transform);

        InputManager input = Make("InputManager", null).Add<InputManager>();
        input.m_forceMultiplier = 40f;
        input.m_maxForce = 100f;
        input.m_curveForceMultiplier = 10f;
        input.m_curveMaxForce = 10f;
        input.DistanceToCountAsInputDrag = 0.2f;
        input.DistanceToAnotherDrawPosition = 0.3f;
        input.m_drawForceMultiplier = 20f;
        input.m_drawCurveMultiplier = 0.05f;

        // The UI is built last, because it takes objects created above.
        buildUi(game, iap, ball, dots);
    }
}
