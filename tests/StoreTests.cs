/*
 * Tests of the store: buying items with diamonds, applying the choices to the ball, pins, lanes
 * and aim dots, restoring them at start, and in-app purchases. IAPButton answers every purchase as
 * declined until a test calls AnswerPaid(true). After that, each product's effect is checked
 * through DataManager and the buttons it disables.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// Returns the name of the one active child. Single throws if none or more than one child is
    /// active.
    /// </summary>
    private static string activeChild(Transform i_Parent)
    {
        return i_Parent.Cast<Transform>().Single(t => t.gameObject.activeSelf).name;
    }

    [Fact]
    public void ItemsAreBoughtWithDiamondsChosenAndRestoredOnStart()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            DataManager.Instance.Diamonds = 500;
            // The three items cost 450 of the 500 diamonds, and buying an item also selects it.
            player.Do("click StoreButton", "click Item-FireBall", "click Item-GoldPins", "click Item-NeonLane");
            Assert.Equal(50, DataManager.Instance.Diamonds);
            Assert.True(DataManager.Instance.LoadUnique("CurrBallSelectedFireBall"));

            // With 50 left the ice ball can't be afforded, so the buy diamonds screen opens and
            // nothing is spent.
            player.Do("click Item-IceBall");
            Assert.Equal(50, DataManager.Instance.Diamonds);
            Assert.Contains("BuyDiamondsScreen", player.Show());

            GameManager game = GameManager.Instance;
            Assert.Equal("FireBall", activeChild(game.CurrentGame.BowlingBall.ModelTransform));
            Assert.Equal("GoldPins", activeChild(game.CurrentGame.PinPool.Pins[0].transform));
            Assert.Equal("GoldPins", activeChild(game.NextGame.PinPool.Pins[0].transform));
            // The choices reach the current and next lanes' pins, all three lane sets, and the dot
            // color.
            Assert.Equal(Color.cyan, TrajectoryDesigner.Instance.DotsMaterial.GetColor("_ColorMultiplier"));
            Assert.All(new[] { game.GameA, game.GameB, game.GiftGame }, g => Assert.Equal("NeonLane", activeChild(g.transform.Find("Lanes"))));

            // A relaunch restores each choice from saved data.
            player.Launch();
            game = GameManager.Instance;
            Assert.Equal("FireBall", activeChild(game.CurrentGame.BowlingBall.ModelTransform));
            Assert.Equal("GoldPins", activeChild(game.CurrentGame.PinPool.Pins[0].transform));
            Assert.Equal("NeonLane", activeChild(game.GameA.transform.Find("Lanes")));
            Assert.Equal(Color.cyan, TrajectoryDesigner.Instance.DotsMaterial.GetColor("_ColorMultiplier"));
        }
    }

    [Fact]
    public void PurchasesAnswerUnpaidUnlessATestPaysAndThenEachProductDelivers()
    {
        using (Player player = new Player())
        {
            player.SkipTutorial();
            player.Do("click StoreButton", "click StoreDiamondsButton");
            // Until AnswerPaid(true), the test store declines payment and no diamonds are added.
            Assert.Contains("OnPurchaseFailed - IsRestore: False, Reason: PaymentDeclined", player.Do("click Buy150Button"));
            Assert.Equal(0, DataManager.Instance.Diamonds);

            IAPButton.AnswerPaid(true);
            player.Do("click Buy150Button", "click Buy350Button", "click Buy500Button", "click Buy750Button", "click BuyDiamondsCloseButton");
            // The four packs add 150 + 350 + 500 + 750 = 1750 diamonds.
            Assert.Equal(1750, DataManager.Instance.Diamonds);

            // Each one-time product sets its flag and disables its button.
            player.Do("click UnlockAllButton", "click StoreNoAdsButton", "click UnlimitedLivesButton");
            Assert.True(DataManager.Instance.IsAllUnlocked);
            Assert.True(DataManager.Instance.IsNoAds);
            Assert.True(DataManager.Instance.UnlimitedLives);
            Assert.Contains("UnlockAllButton is not interactable", player.Do("click UnlockAllButton"));
            Assert.Contains("StoreNoAdsButton is not interactable", player.Do("click StoreNoAdsButton"));
            Assert.Contains("UnlimitedLivesButton is not interactable", player.Do("click UnlimitedLivesButton"));

            // The 3-pack unlocks exactly three store items. After the store is reopened its button
            // stays disabled.
            player.Do("click Buy3PackButton");
            Assert.Contains("Buy3Pack", player.Show());
            Item[] owned = Object.FindObjectOfType<StoreScreen>().ShopItems.Where(i => DataManager.Instance.LoadUnique(i.DataType + i.ObjectName)).ToArray();
            Assert.Equal(3, owned.Length);
            player.Do("click Buy3PackCloseButton", "click Buy3PackButton", "click Buy3PackCloseButton", "click StoreCloseButton", "click StoreButton");
            Assert.Contains("Buy3PackButton is not interactable", player.Do("click Buy3PackButton"));

            // Restore reports the unlock-all product and that it is already owned.
            string restored = player.Do("click StoreCloseButton", "click RestoreButton");
            Assert.Contains("Restore Complete-unlock_all", restored);
            Assert.Contains("Already Purchased UnlockAll", restored);
        }
    }
}
