/*
 * Drives the wallet screen of a money user ("m") through claims, card cooldown, code copy and
 * rejected cards. Tests change the user's coins by rewriting the server's data file and restarting
 * the app, then click through the screen and check labels, the log, coins and PlayerPrefs flags.
 * ChangeServerUser always ends with a restart, so the screen is back at the start and a test must
 * open the wallet again afterwards.
 */
using System.IO;
using System.Text.Json.Nodes;
using System.Threading;
using Config;
using Module.Wallet;
using Native;
using NorsaRia.Scripts;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WalletTests
    {
        /// <summary>
        /// Changes the user's record in the game server's data file, then restarts the app, whose
        /// start has the server read the file again.
        /// </summary>
        internal static void ChangeServerUser(World world, string key, int value)
        {
            // The file holds a JSON object keyed by user id, with one record object for each user.
            string file = Path.Combine(world.DataFolder, "gameserver.json");
            JsonObject users = (JsonObject)JsonNode.Parse(File.ReadAllText(file));
            users[GiftClient.GiftUserInfoCache.Instance.CurrentUser.user_id][key] = value;
            File.WriteAllText(file, users.ToJsonString());
            // The server only reads the file when the app starts, so a change without this restart
            // would not be seen.
            world.Restart();
        }

        /// <summary>
        /// Find returns null when nothing active matches, and then GetComponent throws instead of
        /// returning a label.
        /// </summary>
        static string Text(World world, string path) { return world.Find(path).GetComponent<UILabel>().text; }

        /// <summary>Opens the wallet from the home and claims its first card.</summary>
        static void Claim(World world)
        {
            world.Run("click Wallet");
            // The two frames let the opened wallet build its cards before the click looks for
            // claimButton.
            world.Run("frames 2");
            world.Run("click claimButton");
            world.Run("wait 2");
        }

        [Fact]
        public void ClaimWithEnoughCoinsTakesThemAndMovesTheCardToMyWallet()
        {
            using (World world = new World(userType: "m"))
            {
                ChangeServerUser(world, "coins", 2500);
                world.Run("click Wallet");
                world.Run("frames 2");
                // 2500 coins are set against the 1000 that the active card needs.
                Assert.Equal("2500/1000", Text(world, "ActivedCard(Clone)/progressValue"));
                Assert.Equal("1", Text(world, "InactivedCard(Clone)/worthLabel"));

                world.Run("click claimButton");
                world.Run("wait 2");
                Assert.Contains("native: card 0.1 claimed", world.Log);
                // The claim takes 1000 coins: 2500 - 1000 = 1500.
                Assert.Equal(1500, GameManager.getInstance().Coins);
                Assert.Equal("My Wallet(1)", Text(world, "redeemedCardLabel"));

                world.Run("click MyWallet");
                Assert.Equal("0.1", Text(world, "CoolDownCardItem(Clone)/worthLabel"));
                Assert.Null(world.Find("ActivedCard(Clone)"));
                // After the restart, the coins and the claimed card must still be there, read back
                // from the same data folder.
                world.Restart();
                Assert.Equal(1500, GameManager.getInstance().Coins);
                world.Run("click Wallet");
                world.Run("click MyWallet");
                Assert.Equal("0.1", Text(world, "CoolDownCardItem(Clone)/worthLabel"));
            }
        }

        [Fact]
        public void ClaimWithoutEnoughCoinsShakesTheCard()
        {
            using (World world = new World(userType: "m"))
            {
                world.Run("click Wallet");
                world.Run("frames 2");
                // The bar's resting local position is the reference for checking the shake.
                Transform bar = world.Find("ActivedCard(Clone)/NoWalletTitleBar").transform;
                Vector3 start = bar.localPosition;
                world.Run("click claimButton");
                world.Run("wait 0.5");
                // Half a second in, the shake has moved the bar; by 2.5 seconds it must be back at
                // rest.
                Assert.NotEqual(start, bar.localPosition);
                world.Run("wait 2");
                Assert.Equal(start, bar.localPosition);
                Assert.DoesNotContain(world.Log, line => line.StartsWith("native: card"));
                Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsConstant.HAS_CLAIM));
            }
        }

        [Fact]
        public void ClaimRulesTheServersCoinsAndTheSecondCardFlag()
        {
            using (World world = new World(userType: "m"))
            {
                // Coins the app counts but the user's account hasn't: native refuses the claim.
                GameManager.getInstance().AddCoins(1000);
                Claim(world);
                Assert.Contains(NativeApp.Analytics, line => line.StartsWith("onEvent claim,failed,0.1:not enough coins"));
                Assert.Equal(1000, GameManager.getInstance().Coins);
                Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsConstant.HAS_CLAIM));

                // A card worth other than 0.1 marks a claim but not the second card.
                ChangeServerUser(world, "coins", 12000);
                // With the 0.1 card dropped from the list, the claim goes to the next card; 12000
                // - 2000 = 10000 is what that card takes.
                GameManager.getInstance().WalletData.card_list.RemoveAt(0);
                Claim(world);
                Assert.Equal(2000, GameManager.getInstance().Coins);
                Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsConstant.HAS_CLAIM));
                Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsConstant.HAS_CLAIM_SECOND_CARD));

                world.Run("click CloseButton");
                // This restart reloads the card list, so the 0.1 card is first again. Claiming it
                // after the earlier claim sets the second-card flag.
                ChangeServerUser(world, "coins", 1000);
                Claim(world);
                Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsConstant.HAS_CLAIM_SECOND_CARD));
            }
        }

        [Fact]
        public void CoolingDownCardCountsDownThenGetsItsCode()
        {
            long cooldown = NativeApp.CardCooldownMs;
            // The cooldown is a static value, so the old one is saved and put back in finally;
            // otherwise the 1000 ms would carry into other tests.
            NativeApp.CardCooldownMs = 1000;
            try
            {
                using (World world = new World(userType: "m"))
                {
                    ChangeServerUser(world, "coins", 1000);
                    Claim(world);
                    world.Run("click MyWallet");
                    // Less than a second remains, so the countdown shows either 0 or 1 seconds.
                    Assert.Matches("^00:00:0[01]$", Text(world, "CoolDownCardItem(Clone)/_labelCountDown"));

                    // The cooldown runs on real time, so the test sleeps past it; the wait then
                    // lets the screen move the card out of cooldown.
                    Thread.Sleep(1100);
                    world.Run("wait 2");
                    Assert.Null(world.Find("CoolDownCardItem(Clone)"));
                    world.Run("click GetCodeButton");
                    world.Run("frames 2");
                    string code = Text(world, "CompleteCardItem(Clone)/codeLabel");
                    Assert.StartsWith("GC", code);
                    world.Run("click CopyButton");
                    Assert.Equal(code, NativeApp.Clipboard);
                }
            }
            finally
            {
                NativeApp.CardCooldownMs = cooldown;
            }
        }

        [Fact]
        public void RejectedCardShowsAsRejected()
        {
            using (World world = new World(userType: "m"))
            {
                WalletInfo wallet = GameManager.getInstance().WalletData.wallet;
                // The card is added straight to the in-memory wallet before the wallet opens, with
                // no server call. The status "complete" together with the claim code "rejected"
                // must show it as rejected.
                wallet.redeemed_card_list.Add(new RedeemedCard { worth = "1", status = "complete", claim_code = "rejected" });
                world.Run("click Wallet");
                world.Run("click MyWallet");
                Assert.Equal("Rejected", Text(world, "RejectedCardItem(Clone)/RejectedTag"));
                Assert.Equal("1", Text(world, "RejectedCardItem(Clone)/worthLabel"));
            }
        }
    }
}
