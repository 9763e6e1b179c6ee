/*
 * Builds the user interface. buildUi registers the store products and creates the canvas with its
 * GUIManager and Screens holder, the shared avatar assets, the touch area, the HUD and the welcome
 * screen, then calls buildScreens for the rest. The order matters: the HUD restart button must
 * exist before buildScreens reads it, and touch blockers are gathered from Screens only after
 * every screen is assigned. The smaller helpers create store items, their buttons, and purchase
 * buttons that forward results to IAPManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static Builder;

public static partial class GameScene
{
    /// <summary>
    /// Store page addresses for the rate prompt, handed to GUIManager for each platform.
    /// </summary>
    public const string k_AndroidRateUsUrl = "https://play.google.com/store/apps/details?id=com.example.bowling";
    public const string k_IOSRateUsUrl = "https://apps.apple.com/app/id000000000";

    /// <summary>
    /// Screens start inactive by default; only the HUD, welcome and haptic screens pass true.
    /// </summary>
    private static GameObject screen(string i_Name, Transform i_Canvas, bool i_Active = false)
    {
        return Ui(i_Name, i_Canvas, i_Active);
    }

    private static void catalog()
    {
        // Each diamond pack is a consumable product, for example 150_diamonds. buildStore uses
        // these ids, and also the four products added below.
        foreach (int amount in new[] { 150, 350, 500, 750 })
        {
            ProductCatalog.Add(string.Format("{0}_diamonds", amount), ProductType.Consumable);
        }
        // The three-item pack can be bought repeatedly; the other three products can be bought
        // only once.
        ProductCatalog.Add("3_items_pack", ProductType.Consumable);
        ProductCatalog.Add("unlock_all", ProductType.NonConsumable);
        ProductCatalog.Add("no_ads_iap", ProductType.NonConsumable);
        ProductCatalog.Add("unlimited_lives", ProductType.NonConsumable);
    }

    private static Button iapButton(string i_Name, Transform i_Parent, string i_ProductId, IAPManager i_Iap, bool i_IsRestore = false)
    {
        // The click listener tells IAPManager whether this is the restore button; the IAPButton
        // component handles the product itself.
        Button button = Button(i_Name, i_Parent, () => i_Iap.SetIsRestore(i_IsRestore));
        IAPButton iap = button.gameObject.Add<IAPButton>();
        iap.productId = i_ProductId;
        iap.buttonType = i_IsRestore ? IAPButtonType.Restore : IAPButtonType.Purchase;
        // Completed and failed purchases from every such button go to the same two IAPManager
        // methods.
        iap.onPurchaseComplete.AddListener(i_Iap.OnPurchaseComplete);
        iap.onPurchaseFailed.AddListener(i_Iap.OnPurchaseFailed);
        return button;
    }

    private static Item item(string i_ObjectName, int i_Cost, eDataTypeString i_Type, Color i_TrajectoryColor)
    {
        // Creates the item as an in-memory asset whose name, ObjectName and sprite name all match,
        // for example FireBall.
        Item result = ScriptableObject.CreateInstance<Item>();
        result.name = i_ObjectName;
        result.ObjectName = i_ObjectName;
        result.Cost = i_Cost;
        result.DataType = i_Type;
        result.Sprite = Sprite(i_ObjectName);
        result.TrajectoryColor = i_TrajectoryColor;
        return result;
    }

    private static ItemBehaviour itemBehaviour(Item i_Item, Transform i_List)
    {
        // Declared before the button so the click lambda can capture it. It is assigned on the
        // next line and read only when the item is clicked, which then calls Select.
        ItemBehaviour behaviour = null;
        Button button = Button("Item-" + i_Item.ObjectName, i_List, () => behaviour.Select());
        behaviour = button.gameObject.Add<ItemBehaviour>();
        behaviour.Item = i_Item;
        behaviour.Selector = Picture("Selector", button.transform);
        behaviour.Icon = Picture("Icon", button.transform);
        behaviour.Lock = Ui("Lock", button.transform);
        behaviour.PriceTag = Ui("PriceTag", button.transform);
        behaviour.PriceText = Ui("PriceText", button.transform);
        // The cost label sits under PriceText and shows the raw cost, so free items read 0.
        behaviour.CostText = Label("Cost-" + i_Item.ObjectName, behaviour.PriceText.transform, i_Item.Cost.ToString());
        behaviour.Diamond = Picture("DiamondIcon", behaviour.PriceText.transform);
        return behaviour;
    }

    private static void buildUi(GameManager i_Game, IAPManager i_Iap, BowlingBall i_Ball, TrajectoryDesigner i_Dots)
    {
        // Products are registered before any purchase button is created.
        catalog();
        Transform canvas = Ui("Canvas", null).transform;
        GUIManager gui = canvas.gameObject.Add<GUIManager>();
        Screens screens = new Screens();
        gui.Screens = screens;
        gui.AndroidRateUsURL = k_AndroidRateUsUrl;
        gui.IOSRateUsURL = k_IOSRateUsUrl;

        // The avatar list and the current avatar reference each other, and the current avatar
        // starts on the first of the four sprites, Avatar-1.
        AvatarImage currentAvatar = ScriptableObject.CreateInstance<AvatarImage>();
        AvatarList avatarList = ScriptableObject.CreateInstance<AvatarList>();
        avatarList.AvatarImages = new[] { Sprite("Avatar-1"), Sprite("Avatar-2"), Sprite("Avatar-3"), Sprite("Avatar-4") };
        avatarList.AvatarImageCurrent = currentAvatar;
        currentAvatar.Sprite = avatarList.AvatarImages[0];
        gui.AvatarList = avatarList;

        // Requires an InputManager already present in the scene. The touch area sends presses to
        // both GUIManager and InputManager, but sends releases only to InputManager.
        InputManager input = InputManager.FindObjectOfType<InputManager>();
        TouchArea touch = Ui("TouchArea", canvas).Add<TouchArea>();
        touch.OnPointerDown.AddListener(gui.OnTouchDown);
        touch.OnPointerDown.AddListener(input.OnTouchDown);
        touch.OnPointerUp.AddListener(input.OnTouchUp);

        TutorialManager tutorial = Make("TutorialManager", null).Add<TutorialManager>();
        SocialManager social = Make("SocialManager", null).Add<SocialManager>();

        #region HUD

        GameObject hud = screen("HUD", canvas, true);
        screens.HUD = hud;
        GameObject diamonds = Ui("Diamonds", hud.transform);
        DiamondsUpdater diamondsUpdater = diamonds.Add<DiamondsUpdater>();
        diamondsUpdater.Text = Label("DiamondsValue", diamonds.transform);
        Button("DiamondsCheatButton", diamonds.transform, gui.DiamondsCheat);
        gui.DiamondHUDPos = diamonds.GetComponent<RectTransform>();

        GameObject strikes = Ui("StrikesScore", hud.transform);
        Text strikesValue = Label("StrikesValue", strikes.transform, "0");
        // The tag lets other code find this label by tag instead of by reference.
        strikesValue.tag = Tags.StrikesValueText;
        LevelsUpdater levelsUpdater = strikes.Add<LevelsUpdater>();
        levelsUpdater.Text = strikesValue;
        levelsUpdater.ParticleSystem = Particles("StrikesParticles", strikes.transform);
        gui.PinsScoreGameObject = strikes;

        GameObject lives = Ui("Lives", hud.transform);
        LivesUpdater livesUpdater = lives.Add<LivesUpdater>();
        livesUpdater.Text = Label("LivesValue", lives.transform);
        livesUpdater.AddLivesButton = Button("AddLivesButton", lives.transform, gui.ShowWatchVideoToAddLives).gameObject;
        LifeTimerUpdater lifeTimer = lives.Add<LifeTimerUpdater>();
        GameObject lifeTimerPanel = Ui("LifeTimerPanel", lives.transform);
        lifeTimer.TimerText = Label("LifeTimer", lifeTimerPanel.transform);
        lifeTimer.WatchVideoToAddLivesBottom = lifeTimerPanel;
        gui.LivesGameObject = lives;

        List<Transform> retries = new List<Transform>();
        // Three retry markers, Retry-1 to Retry-3, all start hidden.
        for (int i = 0; i < 3; i++)
        {
            retries.Add(Picture(string.Format("Retry-{0}", i + 1), hud.transform).transform);
            retries[i].gameObject.SetActive(false);
        }
        gui.RetryTransform = retries.ToArray();

        // Stored on GUIManager here because buildScreens later takes its Button for both game-over
        // screens.
        gui.RestartFlyIn = Button("RestartButton", hud.transform, i_Game.RestartGame).gameObject;
        GameObject flyIn = Ui("FlyIn", hud.transform);
        gui.FlyIn = flyIn.GetComponent<RectTransform>();
        Button("PauseButton", flyIn.transform, gui.ShowPauseScreen);
        UndoFirstShot undo = null;
        // Same capture pattern as itemBehaviour: undo is assigned right after the button exists
        // and is read only on click.
        Button undoButton = Button("UndoButton", flyIn.transform, () => undo.UndoShot());
        undo = undoButton.gameObject.Add<UndoFirstShot>();
        undo.Image = undoButton.GetComponent<Image>();
        gui.CameraSwitchButton = Picture("CameraSwitch", hud.transform);

        List<Text> diamondTexts = new List<Text>();
        // Four hidden pop-up texts: indices 0 to 2 read +1 and index 3 reads +5. They line up with
        // the diamonds buildGame makes, where the value-1 diamonds use text numbers 0 upward and
        // the single value-5 diamond uses 3.
        for (int i = 0; i < 4; i++)
        {
            diamondTexts.Add(Label(string.Format("DiamondText-{0}", i + 1), hud.transform, i < 3 ? "+1" : "+5"));
            diamondTexts[i].gameObject.SetActive(false);
        }
        gui.DiamondTexts = diamondTexts.ToArray();

        Text bonusText = Label("BonusText", hud.transform);
        bonusText.gameObject.SetActive(false);
        i_Game.GiftTexts = new[] { bonusText };

        tutorial.Hands = new[]
        {
            Ui("Hand-Aim", hud.transform, false), Ui("Hand-Aim2", hud.transform, false), Ui("Hand-Curve", hud.transform, false)
        };

        NewHighScore highScore = Ui("NewHighScore", hud.transform).Add<NewHighScore>();
        Text highScoreText = Label("NewHighScoreText", highScore.transform);
        highScoreText.gameObject.SetActive(false);
        highScore.Texts = new[] { highScoreText };
        highScore.Confetti = Particles("HighScoreConfetti", highScore.transform);

        // The fly-in panel starts at y -800, and BannerPosAdjuster gets -900 as its no-banner
        // position.
        gui.FlyIn.anchoredPosition = new Vector2(0f, -800f);
        flyIn.Add<BannerPosAdjuster>().NoBannerYPosition = -900f;
        Button("AdsTestSuiteButton", hud.transform, () => AdsMediationManager.Instance.ShowTestSuiteDebugClick());

        #endregion

        #region Welcome

        GameObject welcome = screen("Welcome", canvas, true);
        screens.Welcome = welcome;
        gui.Title = Label("Title", welcome.transform, "Strike Lanes");
        // The title starts at y 700, and PositionByAspectRatio is given a vertical range of 760 to
        // 640.
        gui.Title.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 700f);
        Outline titleOutline = gui.Title.gameObject.Add<Outline>();
        titleOutline.effectColor = new Color(1f, 0.5f, 0f);
        gui.Title.gameObject.Add<TweenHUE>().Outline = titleOutline;
        PositionByAspectRatio titlePosition = gui.Title.gameObject.Add<PositionByAspectRatio>();
        titlePosition.RectTransform = gui.Title.GetComponent<RectTransform>();
        titlePosition.Axis = eAxis.Vertical;
        titlePosition.MinMaxValueByAspectRatio = new Vector2(760f, 640f);
        gui.SubTitle = Label("SubTitle", welcome.transform, "Touch to play");
        gui.SubTitle.gameObject.Add<Pulse>().ScaleMultiplier = 1.1f;

        GameObject best = Ui("Best", welcome.transform);
        Label("BestLabel", best.transform, "BEST");
        best.Add<PinsUpdater>().Text = Label("BestValue", best.transform);

        Gift gift = null;
        // Gift uses the same capture pattern; clicking calls GrantGift.
        Button giftButton = Button("GiftButton", welcome.transform, () => gift.GrantGift());
        gift = giftButton.gameObject.Add<Gift>();
        gift.Text = Label("GiftTimer", giftButton.transform);
        gift.Progress = Picture("GiftProgress", giftButton.transform);
        gift.Glow = Picture("GiftGlow", giftButton.transform);
        gift.Particles = Ui("GiftParticles", giftButton.transform);
        gui.Gift = gift;

        HighScoreContinue highScoreContinue = Ui("HighScoreContinue", welcome.transform).Add<HighScoreContinue>();
        highScoreContinue.OpenScreenButton = Button("ContinueHighScoreButton", welcome.transform, highScoreContinue.Show);
        gui.HighScoreContinue = highScoreContinue;

        GameObject badge = Ui("SocialLoginUIButton", welcome.transform);
        // This badge is built by hand instead of through Button, so it has an Image and a Button
        // but no PlayButtonSound. Its one listener opens the social login screen.
        Button badgeButton = badge.Add<Image>().gameObject.Add<Button>();
        badgeButton.onClick.AddListener(gui.ShowSocialLoginScreen);
        SocialLoginUI loginUi = badge.Add<SocialLoginUI>();
        // The profile picture starts with the current avatar's sprite. Its Avatar component, with
        // UpdateImage set, is tied to that same AvatarImage asset.
        loginUi.ProfileImage = Picture("ProfileImage", badge.transform, currentAvatar.Sprite);
        Avatar badgeAvatar = loginUi.ProfileImage.gameObject.Add<Avatar>();
        badgeAvatar.AvatarImage = currentAvatar;
        badgeAvatar.AvatarImageUI = loginUi.ProfileImage;
        badgeAvatar.UpdateImage = true;
        loginUi.AvatarImageCurrent = currentAvatar;
        loginUi.LoggedInIcon = Ui("LoggedInIcon", badge.transform, false);
        Label("RankValue", badge.transform).gameObject.Add<PlayerRankUpdater>().SocialLoginUI = loginUi;
        gui.SocialLoginUIButton = badge;

        GameObject bottom = Ui("Bottom", welcome.transform);
        bottom.Add<ScaleByAspectRatio>().MinMaxValueByAspectRatio = new Vector2(0.9f, 1.1f);
        gui.Bottom = bottom;
        Button("SettingsButton", bottom.transform, () => gui.ShowScreen(screens.Settings));
        Button("StoreButton", bottom.transform, gui.ShowScreenStore);
        Button("LeaderboardButton", bottom.transform, social.ShowLeaderBoard);
        iapButton("NoAdsButton", bottom.transform, "no_ads_iap", i_Iap).gameObject.Add<IsNoAdsPurchased>();
        // The restore button has no product id and is created with the Restore button type.
        iapButton("RestoreButton", bottom.transform, null, i_Iap, true);
        // Created inactive under the canvas, not under the welcome screen. It is not a Screens
        // field, so it is passed to buildScreens and added to the blockers by hand.
        GameObject avatarsPanel = Ui("AvatarsPanel", canvas, false);
        Button("AvatarsButton", bottom.transform, () => avatarsPanel.SetActive(true));
        Ui("AvatarsHand", bottom.transform).Add<HandPointTween>().DestRotation = new Vector3(0f, 0f, 20f);
        // Each platform group gets a PlatformEnabler with its platform flag set and an empty
        // object list.
        GameObject android = Ui("AndroidOnly", bottom.transform);
        android.Add<PlatformEnabler>().Android = true;
        android.GetComponent<PlatformEnabler>().GameObjects = new GameObject[0];
        GameObject ios = Ui("IOSOnly", bottom.transform);
        ios.Add<PlatformEnabler>().IOS = true;
        ios.GetComponent<PlatformEnabler>().GameObjects = new GameObject[0];

        #endregion

        buildScreens(canvas, gui, screens, i_Game, i_Iap, social, gift, highScoreContinue, loginUi, avatarList, currentAvatar, avatarsPanel);

        // Runs after buildScreens so the Screens fields are filled. Every public field holding a
        // GameObject, except HUD and Welcome, becomes a touch blocker, and null fields are
        // skipped. A new screen field is picked up here without changing this code.
        List<GameObject> blockers = new List<GameObject> { avatarsPanel };
        foreach (System.Reflection.FieldInfo field in typeof(Screens).GetFields())
        {
            GameObject go = field.GetValue(screens) as GameObject;
            if (go != null && go != screens.HUD && go != screens.Welcome)
            {
                blockers.Add(go);
            }
        }
        touch.Blockers = blockers.ToArray();
    }
}
