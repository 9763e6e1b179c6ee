/*
 * Builds every pop-up screen under the canvas, stores each one in its Screens field and wires its
 * component and buttons to the managers passed in from buildUi. Screens start hidden except the
 * haptic one. Close buttons either deactivate their own object or ask GUIManager to show the
 * welcome screen. buildScreens must run after the HUD exists, because the game-over screens reuse
 * the HUD restart button, and it fills the Screens fields that buildUi later scans for touch
 * blockers. buildStore adds the store, the three-pack window and the diamond purchase screen in
 * the same way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Builder;

public static partial class GameScene
{
    private static void buildScreens(Transform i_Canvas, GUIManager i_Gui, Screens i_Screens, GameManager i_Game, IAPManager i_Iap, SocialManager i_Social, Gift i_Gift,
        HighScoreContinue i_HighScoreContinue, SocialLoginUI i_LoginUi, AvatarList i_AvatarList, AvatarImage i_CurrentAvatar, GameObject i_AvatarsPanel)
    {
        // buildUi sets RestartFlyIn while building the HUD; if it were still null here, the
        // GetComponent calls below would throw.
        GameObject hudRestart = i_Gui.RestartFlyIn;

        GameObject gameOver = screen("GameOver", i_Canvas);
        i_Screens.GameOver = gameOver;
        GameOverUpdater gameOverUpdater = gameOver.Add<GameOverUpdater>();
        gameOverUpdater.CurrentDiamonds = Label("GameOverDiamonds", gameOver.transform);
        gameOverUpdater.CurrentStrikes = Label("GameOverStrikes", gameOver.transform);
        gameOverUpdater.BestStrikes = Label("GameOverBest", gameOver.transform);
        gameOverUpdater.RestartButton = hudRestart.GetComponent<Button>();
        // Besides the shared HUD restart button, this screen gets its own button that restarts the
        // game directly.
        Button("GameOverRestartButton", gameOver.transform, i_Game.RestartGame);

        GameObject gameOverContinue = screen("GameOverContinue", i_Canvas);
        i_Screens.GameOverContinue = gameOverContinue;
        GameOverContinue continueCounter = gameOverContinue.Add<GameOverContinue>();
        continueCounter.CountDownText = Label("ContinueCountdown", gameOverContinue.transform);
        continueCounter.RestartButton = hudRestart.GetComponent<Button>();
        // Runs twice: false builds the Continue pair and true builds the Skip pair. Names come out
        // as ContinueDiamondsButton, SkipVideoButton and so on, and IsSkipLevel tells each
        // component which case it serves.
        foreach (bool isSkip in new[] { false, true })
        {
            string prefix = isSkip ? "Skip" : "Continue";
            Button withDiamonds = Button(prefix + "DiamondsButton", gameOverContinue.transform);
            IsDiamondsAvailable price = withDiamonds.gameObject.Add<IsDiamondsAvailable>();
            price.IsSkipLevel = isSkip;
            price.DiamondsValueText = Label(prefix + "DiamondsPrice", withDiamonds.transform);
            // DisableImages is left empty, and OnSuccess gets a new event whose only listener
            // hides this screen through GUIManager after a successful diamond payment.
            price.DisableImages = new Image[0];
            price.OnSuccess = new UnityEngine.Events.UnityEvent();
            price.OnSuccess.AddListener(() => i_Gui.HideScreen(gameOverContinue));
            // The video button gets no click listener here; its behaviour comes only from the
            // IsVideoAvailable component, which carries the same skip flag.
            Button withVideo = Button(prefix + "VideoButton", gameOverContinue.transform);
            withVideo.gameObject.Add<IsVideoAvailable>().IsSkipLevel = isSkip;
        }
        Button("NoThanksButton", gameOverContinue.transform, continueCounter.GameOverNoContinue);

        GameObject settings = screen("Settings", i_Canvas);
        i_Screens.Settings = settings;
        MusicAndSoundToggle toggle = settings.Add<MusicAndSoundToggle>();
        // Each setting is an on/off pair: clicking the visible button updates the setting and
        // swaps which of the two buttons is active. The lambdas read fields such as
        // toggle.MusicOff only when clicked, so they can point at buttons assigned on later lines.
        // The On button turns its feature off: mute is true for music and sound, and state is
        // false for vibration.
        toggle.MusicOn = Button("MusicOnButton", settings.transform, () => { toggle.SetMusicMute(true); toggle.MusicOn.SetActive(false); toggle.MusicOff.SetActive(true); }).gameObject;
        toggle.MusicOff = Button("MusicOffButton", settings.transform, () => { toggle.SetMusicMute(false); toggle.MusicOff.SetActive(false); toggle.MusicOn.SetActive(true); }).gameObject;
        toggle.SFXOn = Button("SoundOnButton", settings.transform, () => { toggle.SetSFXMute(true); toggle.SFXOn.SetActive(false); toggle.SFXOff.SetActive(true); }).gameObject;
        toggle.SFXOff = Button("SoundOffButton", settings.transform, () => { toggle.SetSFXMute(false); toggle.SFXOff.SetActive(false); toggle.SFXOn.SetActive(true); }).gameObject;
        toggle.VibrationOn = Button("VibrationOnButton", settings.transform, () => { toggle.SetVibrationState(false); toggle.VibrationOn.SetActive(false); toggle.VibrationOff.SetActive(true); }).gameObject;
        toggle.VibrationOff = Button("VibrationOffButton", settings.transform, () => { toggle.SetVibrationState(true); toggle.VibrationOff.SetActive(false); toggle.VibrationOn.SetActive(true); }).gameObject;
        Button("PowerAndAimButton", settings.transform, i_Game.SetInputModePowerAndAim);
        Button("DrawButton", settings.transform, i_Game.SetInputModeDraw);
        Button("ShowHapticButton", settings.transform, i_Gui.ShowHaptic);
        // Each page button has two listeners: one opens the page and one sends an impression named
        // after that page.
        Button("FacebookPageButton", settings.transform, i_Gui.OpenFacebookPage, () => i_Gui.SendButtonImpression("FacebookPage"));
        Button("InstagramPageButton", settings.transform, i_Gui.OpenInstagramPage, () => i_Gui.SendButtonImpression("InstagramPage"));
        Button("TwitterPageButton", settings.transform, i_Gui.OpenTwitterPage, () => i_Gui.SendButtonImpression("TwitterPage"));
        Button("WebsiteButton", settings.transform, i_Gui.OpenWebsite, () => i_Gui.SendButtonImpression("Website"));
        Button("SettingsCloseButton", settings.transform, i_Gui.ShowScreenWelcomeScreen);

        // Unlike the other screens here, this one is created active; its close button only
        // deactivates it.
        GameObject haptic = screen("HapticScreen", i_Canvas, true);
        i_Screens.HapticScreen = haptic;
        HapticUI hapticUi = haptic.Add<HapticUI>();
        Button("HapticLightButton", haptic.transform, hapticUi.HapticLight);
        Button("HapticMediumButton", haptic.transform, hapticUi.HapticMedium);
        Button("HapticHeavyButton", haptic.transform, hapticUi.HapticHeavy);
        Button("HapticSuccessButton", haptic.transform, hapticUi.HapticSuccess);
        Button("HapticWarningButton", haptic.transform, hapticUi.HapticWarning);
        Button("HapticFailButton", haptic.transform, hapticUi.HapticFail);
        Button("HapticCloseButton", haptic.transform, () => haptic.SetActive(false));

        // Registered as an empty screen; nothing is added to it.
        i_Screens.PinsSelection = screen("PinsSelection", i_Canvas);

        GameObject leaderboard = screen("LeaderBoard", i_Canvas);
        i_Screens.LeaderBoard = leaderboard;
        LeaderboardUpdater leaderboardUpdater = leaderboard.Add<LeaderboardUpdater>();
        leaderboardUpdater.PlayerAvatarImage = Picture("LeaderboardAvatar", leaderboard.transform);
        leaderboardUpdater.LeaderBoardItems = Ui("LeaderboardItems", leaderboard.transform);
        List<LeaderboardUpdaterItem> rows = new List<LeaderboardUpdaterItem>();
        // Builds six rows, Row-1 to Row-6, each with its own rank, name, best strikes, picture and
        // outline. Items keeps them in that order.
        for (int i = 0; i < 6; i++)
        {
            GameObject row = Ui(string.Format("Row-{0}", i + 1), leaderboardUpdater.LeaderBoardItems.transform);
            LeaderboardUpdaterItem rowItem = row.Add<LeaderboardUpdaterItem>();
            rowItem.RankPosition = Label("Rank", row.transform);
            rowItem.DisplayName = Label("Name", row.transform);
            rowItem.BestStrikes = Label("StrikesBest", row.transform);
            rowItem.ProfileImage = Picture("ProfileImage", row.transform);
            rowItem.Outline = row.Add<Outline>();
            rows.Add(rowItem);
        }
        leaderboardUpdater.Items = rows.ToArray();
        leaderboardUpdater.InviteButton = Button("InviteButton", leaderboard.transform, i_Social.Invite);
        leaderboardUpdater.AvatarList = i_AvatarList;
        leaderboardUpdater.AvatarImageCurrent = i_CurrentAvatar;
        leaderboardUpdater.LoadingText = Label("LeaderboardLoading", leaderboard.transform, "Loading...");
        Button("LeaderboardCloseButton", leaderboard.transform, i_Gui.ShowScreenWelcomeScreen);

        GameObject giftSummary = screen("GiftSummary", i_Canvas);
        i_Screens.GiftSummary = giftSummary;
        GiftSummaryUpdater giftSummaryUpdater = giftSummary.Add<GiftSummaryUpdater>();
        giftSummaryUpdater.DiamondsValue = Label("GiftSummaryDiamonds", giftSummary.transform);
        Button("GiftSummaryCloseButton", giftSummary.transform, giftSummaryUpdater.CloseScreen);

        GameObject giftOneMore = screen("GiftOneMore", i_Canvas);
        i_Screens.GiftOneMore = giftOneMore;
        // The one-more button has no click listener; IsVideoAvailable with IsGift set drives it.
        // The decline button restarts the game.
        Button("OneMoreGiftButton", giftOneMore.transform).gameObject.Add<IsVideoAvailable>().IsGift = true;
        Button("NoMoreGiftButton", giftOneMore.transform, i_Game.RestartGame);

        GameObject giftReminder = screen("GiftReminder", i_Canvas);
        i_Screens.GiftReminder = giftReminder;
        // Allowing first calls the gift's SetNotification and then hides the prompt; denying only
        // hides it.
        Button("AllowNotificationsButton", giftReminder.transform, i_Gift.SetNotification, () => giftReminder.SetActive(false));
        Button("DenyNotificationsButton", giftReminder.transform, () => giftReminder.SetActive(false));

        // Fills the Store, Buy3Pack and BuyDiamondsScreen fields, which the blocker scan in
        // buildUi later picks up.
        buildStore(i_Canvas, i_Gui, i_Screens, i_Iap);

        GameObject exit = screen("Exit", i_Canvas);
        i_Screens.Exit = exit;
        Button("ExitButton", exit.transform, i_Gui.ExitGame);
        Button("StayButton", exit.transform, () => exit.SetActive(false));

        GameObject pause = screen("Pause", i_Canvas);
        i_Screens.Pause = pause;
        LeavingTheGameScreen leaving = pause.Add<LeavingTheGameScreen>();
        Button("LeaveToWelcomeButton", pause.transform, leaving.WelcomeButton);
        Button("LeaveToTutorialButton", pause.transform, leaving.TutorialButton);
        // Resume only hides the pause screen, while the two leave buttons go through
        // LeavingTheGameScreen.
        Button("ResumeButton", pause.transform, () => pause.SetActive(false));

        GameObject socialLogin = screen("SocialLogin", i_Canvas);
        i_Screens.SocialLogin = socialLogin;
        i_Gui.SocialLoginScreen = socialLogin;
        // The local is declared before the button so the click lambda can capture it. The
        // component is assigned on the same line, and the lambda reads it only when clicked. The
        // other two login buttons use the same pattern.
        FacebookLoginButton facebook = null;
        facebook = Button("FacebookLoginButton", socialLogin.transform, () => facebook.Login(true)).gameObject.Add<FacebookLoginButton>();
        facebook.SocialLoginUI = i_LoginUi;
        facebook.UserNameAndRank = Label("FacebookUserName", facebook.transform);
        GameCenterLoginButton gameCenter = null;
        gameCenter = Button("GameCenterLoginButton", socialLogin.transform, () => gameCenter.Login(true)).gameObject.Add<GameCenterLoginButton>();
        gameCenter.SocialLoginUI = i_LoginUi;
        GooglePlayLoginButton googlePlay = null;
        googlePlay = Button("GooglePlayLoginButton", socialLogin.transform, () => googlePlay.Login(true)).gameObject.Add<GooglePlayLoginButton>();
        googlePlay.SocialLoginUI = i_LoginUi;
        // Log out calls the static LoginHandler.LogOut, not any of the three login components.
        Button("LogOutButton", socialLogin.transform, LoginHandler.LogOut);
        Button("SocialLoginCloseButton", socialLogin.transform, () => socialLogin.SetActive(false));
        // SocialManager is given the three login components built above.
        i_Social.FacebookLoginButton = facebook;
        i_Social.GameCenterLoginButton = gameCenter;
        i_Social.GooglePlayLoginButton = googlePlay;

        GameObject fromHighScore = screen("ContinueFromHighScore", i_Canvas);
        i_Screens.ContinueFromHighScore = fromHighScore;
        // The HighScoreContinue component sits on the welcome screen, but its panel and buttons
        // live here: the diamond buttons go in DiamondsContainer and the video button in
        // RewardVideoContainer.
        i_HighScoreContinue.Panel = fromHighScore;
        i_HighScoreContinue.DiamondsContainer = Ui("DiamondsContainer", fromHighScore.transform);
        i_HighScoreContinue.DiamondsValueText = Label("HighScoreDiamondsPrice", i_HighScoreContinue.DiamondsContainer.transform);
        i_HighScoreContinue.YesDiamondsButton = Button("YesDiamondsButton", i_HighScoreContinue.DiamondsContainer.transform, () => fromHighScore.SetActive(false));
        // The store button has two listeners: the first hides the panel and the second opens the
        // store screen.
        i_HighScoreContinue.OpenStoreButton = Button("HighScoreStoreButton", i_HighScoreContinue.DiamondsContainer.transform, () => fromHighScore.SetActive(false), i_Gui.ShowScreenStore);
        i_HighScoreContinue.RewardVideoContainer = Ui("RewardVideoContainer", fromHighScore.transform);
        i_HighScoreContinue.YesRewardVideoButton = Button("YesVideoButton", i_HighScoreContinue.RewardVideoContainer.transform, () => fromHighScore.SetActive(false));
        i_HighScoreContinue.NoButton = Button("NoButton", fromHighScore.transform, () => fromHighScore.SetActive(false));

        GameObject rateUs = screen("RateUs", i_Canvas);
        i_Screens.RateUs = rateUs;
        rateUs.Add<TweenGrowShrink>();
        RateUs rate = rateUs.Add<RateUs>();
        // Each rating choice calls its RateUs method and then hides the screen.
        Button("RateYesButton", rateUs.transform, rate.Show, () => rateUs.SetActive(false));
        Button("RateNoButton", rateUs.transform, rate.Close, () => rateUs.SetActive(false));
        Button("RateLaterButton", rateUs.transform, rate.Later, () => rateUs.SetActive(false));

        // Registered as an empty screen, like PinsSelection.
        i_Screens.WatchVideoToContinue = screen("WatchVideoToContinue", i_Canvas);

        GameObject addLives = screen("WatchVideoToAddLives", i_Canvas);
        i_Screens.WatchVideoToAddLives = addLives;
        Button("AddLivesVideoButton", addLives.transform, i_Gui.AddLivesWithRewardVideo);
        Button("NoLivesVideoButton", addLives.transform, i_Gui.DontAddLivesWithRewardVideo);

        Avatars avatars = i_AvatarsPanel.Add<Avatars>();
        avatars.AvatarsList = i_AvatarList;
        avatars.AvatarsPanel = i_AvatarsPanel;
        // Builds one button per avatar sprite, AvatarButton-1 upward, each showing its sprite.
        // With the four sprites buildUi creates, this gives AvatarButton-1 to AvatarButton-4.
        for (int i = 0; i < i_AvatarList.AvatarImages.Length; i++)
        {
            Button button = Button(string.Format("AvatarButton-{0}", i + 1), i_AvatarsPanel.transform);
            button.GetComponent<Image>().sprite = i_AvatarList.AvatarImages[i];
            // Moving the icon to first sibling makes it draw before, and so under, the button's
            // other children.
            Picture("VideoIcon", button.transform).transform.SetAsFirstSibling();
            Avatar avatar = button.gameObject.Add<Avatar>();
            avatar.AvatarImage = i_CurrentAvatar;
            avatar.AvatarImageUI = button.GetComponent<Image>();
            button.gameObject.Add<AvatarSelector>();
            // Only the first button becomes the clone template; an empty sprite list leaves
            // AvatarGameObjectToClone unset.
            if (i == 0)
            {
                avatars.AvatarGameObjectToClone = button.gameObject;
            }
        }
        Button("AvatarsCloseButton", i_AvatarsPanel.transform, () => i_AvatarsPanel.SetActive(false));
    }

    private static void buildStore(Transform i_Canvas, GUIManager i_Gui, Screens i_Screens, IAPManager i_Iap)
    {
        GameObject store = screen("Store", i_Canvas);
        i_Screens.Store = store;
        StoreScreen storeScreen = store.Add<StoreScreen>();
        List<Item> items = new List<Item>();
        // These are parallel tables. Skins and types are indexed by list (0 balls, 1 pins, 2
        // lanes), while costs and colours are indexed by position in the list. For list 1,
        // position 2, this gives NeonPins, cost 250, CurrPinsSelected and a cyan trajectory
        // colour.
        string[][] skins = { BallSkins, PinSkins, LaneSkins };
        eDataTypeString[] types = { eDataTypeString.CurrBallSelected, eDataTypeString.CurrPinsSelected, eDataTypeString.CurrLanesSelected };
        Color[] laneColors = { Color.white, new Color(1f, 0.8f, 0.4f), Color.cyan };
        int[] costs = { 0, 100, 250 };
        GameObject storeItems = Ui("StoreItems", store.transform);
        storeItems.Add<BallsPinsFlagsInfoUpdater>();
        for (int list = 0; list < 3; list++)
        {
            // The list name comes from the enum name: CurrBallSelected becomes BallList, with a
            // title label BallListTitle that reads BALL.
            GameObject listGo = Ui(types[list].ToString().Replace("Curr", "").Replace("Selected", "") + "List", storeItems.transform);
            Label(listGo.name + "Title", listGo.transform, listGo.name.Replace("List", "").ToUpper());
            for (int i = 0; i < 3; i++)
            {
                Item shopItem = item(skins[list][i], costs[i], types[list], laneColors[i]);
                // Only priced skins go into ShopItems, so six of the nine items are listed there.
                // Every skin, including the free first one of each list, still gets a store
                // button.
                if (costs[i] > 0)
                {
                    items.Add(shopItem);
                }
                itemBehaviour(shopItem, listGo.transform);
            }
        }
        storeScreen.ShopItems = items.ToArray();

        GameObject packWindow = screen("Buy3Pack", i_Canvas);
        i_Screens.Buy3Pack = packWindow;
        packWindow.Add<GameInputStateChanger>();
        Button("Buy3PackCloseButton", packWindow.transform, () => packWindow.SetActive(false));
        // The Buy3Pack component sits under the store but points at the separate window, which
        // holds the three pack item pictures.
        Buy3Pack pack = Ui("Pack3", store.transform).Add<Buy3Pack>();
        pack.StoreScreen = storeScreen;
        pack.Buy3PackWindow = packWindow;
        pack.ItemsImage = new[] { Picture("PackItem-1", packWindow.transform), Picture("PackItem-2", packWindow.transform), Picture("PackItem-3", packWindow.transform) };
        // The product ids passed to iapButton here are the ones catalog registers.
        storeScreen.Purchase3PackButton = iapButton("Buy3PackButton", pack.transform, "3_items_pack", i_Iap);
        storeScreen.PurchaseUnlimitedLivesButton = iapButton("UnlimitedLivesButton", store.transform, "unlimited_lives", i_Iap);
        iapButton("UnlockAllButton", store.transform, "unlock_all", i_Iap).gameObject.Add<IsUnlockAllPurchased>();
        iapButton("StoreNoAdsButton", store.transform, "no_ads_iap", i_Iap).gameObject.Add<IsNoAdsPurchased>();
        // The lambda reads BuyDiamondsScreen only when clicked, after it has been assigned further
        // down.
        Button("StoreDiamondsButton", store.transform, () => i_Screens.BuyDiamondsScreen.SetActive(true));
        Button("StoreCloseButton", store.transform, i_Gui.ShowScreenWelcomeScreen);

        GameObject buyDiamonds = screen("BuyDiamondsScreen", i_Canvas);
        i_Screens.BuyDiamondsScreen = buyDiamonds;
        // Builds one button per pack; for example, Buy150Button sells 150_diamonds. The amounts
        // are the same ones catalog registers.
        foreach (int amount in new[] { 150, 350, 500, 750 })
        {
            iapButton(string.Format("Buy{0}Button", amount), buyDiamonds.transform, string.Format("{0}_diamonds", amount), i_Iap);
        }
        Button("BuyDiamondsCloseButton", buyDiamonds.transform, () => buyDiamonds.SetActive(false));
    }
}
