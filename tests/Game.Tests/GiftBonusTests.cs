using System.Linq;
using System.Threading;
using GiftClient;
using Native;
using NorsaRia.Scripts;
using NorsaRia.Scripts.View.HomeBox;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using View.Data;
using Xunit;

namespace Game.Tests
{
    public class GiftBonusTests
    {
        static string Text(World world, string path) { return world.Find(path).GetComponent<UILabel>().text; }

        [Fact]
        public void RateUsShowsOnItsDayAndPaysTheLikeBonusOnReturnFromTheStore()
        {
            using (World world = new World(userType: "m"))
            {
                Assert.Null(world.Find("UIRateUsWindow"));
                WalletTests.ChangeServerUser(world, "day", 2);
                Assert.Equal("Like us", Text(world, "UIRateUsWindow/Title"));

                world.Run("click OkButton");
                Assert.Contains(world.Log, line => line.Contains("startActivity(android.content.Intent {setAction(android.content.Intent.ACTION_VIEW); setData(android.net.Uri.parse(market://details?id="));
                world.Run("focus false");
                world.Run("focus true");
                world.Run("wait 2");
                Assert.Null(world.Find("UIRateUsWindow"));
                Assert.Equal(100, GameManager.getInstance().Coins);

                // The bonus is paid once: asked again, the server's error shows as a toast.
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_RateUs, new ShowWindowData
                {
                    contextData = new DataRateUs { LikeBonus = GameManager.getInstance().RemoteConfig.bonus_config.like_bonus }
                });
                world.Run("click OkButton");
                world.Run("focus true");
                world.Run("frames 2");
                Assert.Equal("6 : the like bonus is already collected", NativeApp.Toasts.Last());
                Assert.Equal(100, GameManager.getInstance().Coins);
            }
        }

        [Fact]
        public void StartupSpinTurnsOnceThenOpensBigWin()
        {
            using (World world = new World(userType: "m"))
            {
                GameObject spin = Object.Instantiate(Resources.Load<GameObject>("Prefabs/UIStartupSpinWindow"));
                world.Run("click SpinButton");
                world.Run("click SpinButton");
                Assert.Single(spin.GetComponentsInChildren<TweenRotation>());
                world.Run("wait 2");
                Assert.NotEqual(0f, world.Find("spinContainer").transform.localEulerAngles.z);
                Assert.Null(world.Find("UIBigWinWindow"));
                world.Run("wait 3.5");
                Assert.Equal(0f, world.Find("spinContainer").transform.localEulerAngles.z, 2);
                Assert.NotNull(world.Find("UIBigWinWindow"));
            }
        }

        [Fact]
        public void BoxUnlockWindowsShowTheRewardAndUnlockThroughTheCallback()
        {
            using (World world = new World(userType: "m"))
            {
                int unlocked = 0;
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_NormalBoxUnlock, new ShowWindowData
                {
                    contextData = new DataBonusChestUnlock { BoxType = DataBonusChestUnlock.BonusChestUnlockType.Gold, reward = 1000, videoIsReady = true, unlockCallback = () => unlocked++ }
                });
                Assert.Equal("1000-5100", Text(world, "UINormalBoxUnlockWindow/RewardLabel"));
                Assert.Equal("goldenBg@3x", world.Find("UINormalBoxUnlockWindow/Bg").GetComponent<UISprite>().spriteName);
                world.Run("click UnlockBtn");
                Assert.Equal(1, unlocked);
                world.Run("click CloseButton");
                Assert.Null(world.Find("UINormalBoxUnlockWindow"));

                // No video ready: the button doesn't unlock.
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_NegativeBoxUnlock, new ShowWindowData
                {
                    contextData = new DataBonusChestUnlock { reward = 50, videoIsReady = false, unlockCallback = () => unlocked++ }
                });
                Assert.Equal("+50", Text(world, "UINegativeBoxUnlockWindow/RewardLabel"));
                world.Run("click UnlockBtn");
                Assert.Equal(1, unlocked);
            }
        }

        [Fact]
        public void ChestHolderCountsDownItsCooldown()
        {
            using (World world = new World(userType: "m"))
            {
                CooldownHolder chest = Object.Instantiate(Resources.Load<GameObject>("Prefabs/CooldownHolder")).GetComponent<CooldownHolder>();
                bool finished = false;
                chest.doWhenCountFinish = () => finished = true;
                chest.SetCooldownTime(1500);
                world.Run("frames 2");
                Assert.Equal("00:00:01", chest.Desc.text);
                Thread.Sleep(1600);
                world.Run("wait 1.1");
                Assert.Equal("", chest.Desc.text);
                Assert.True(finished);
            }
        }

        [Fact]
        public void OfferwallBoxShowsOnItsDayAndOpensTheOfferwall()
        {
            using (World world = new World(userType: "m"))
            {
                world.Run("click Entry");
                Assert.Null(world.Find("OfferwallBox"));
                WalletTests.ChangeServerUser(world, "day", 3);
                world.Run("click CloseButton");
                world.Run("click Entry");
                Assert.Single(NativeApp.Shown, "showOfferWall");
                world.Run("click OfferwallBox");
                Assert.Equal(2, NativeApp.Shown.Count(s => s == "showOfferWall"));
                Assert.Contains("onEvent home_chest_click,map_fyber_chest,map_fyber_chest", NativeApp.Analytics);
            }
        }
    }
}
