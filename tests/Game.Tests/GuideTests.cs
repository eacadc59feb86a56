/*
 * Drives a money user's day-one guide through the World harness and checks the guide window, its
 * mask's highlight target, the per-step guideStep PlayerPrefs flags and the analytics log. The
 * first test walks the Start step, then the Spin step, then a restart. The second opens steps
 * straight through the window manager with ShowGuide, to show that the window stays closed when a
 * step is not due.
 */
using Native;
using NorsaRia.Scripts.GLib;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using View.Data;
using View.Window;
using Xunit;

namespace Game.Tests
{
    public class GuideTests
    {
        /// <summary>
        /// Dereferences the found mask object, so it only works while the guide window is open.
        /// </summary>
        static UIMaskWidget Mask(World world) { return world.Find("UIGuideWindow/_mask").GetComponent<UIMaskWidget>(); }

        [Fact]
        public void DayOneStepsHighlightTheirObjectOnceAndArmTheNext()
        {
            using (World world = new World(userType: "m"))
            {
                // After one second the Start step has pointed the mask at Entry, spawned its
                // message and set guideStep0 to 1, while Spin is still due.
                world.Run("wait 1");
                Assert.Same(world.Find("Entry").transform, Mask(world).topAnchor.target);
                Assert.NotNull(world.Find("_guideMessage/GuideMessageStart(Clone)"));
                Assert.Equal(1, PlayerPrefs.GetInt("guideStep0"));
                Assert.True(UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.Spin));

                // Clicking the lock sprite ends the step: the guide window closes and a guide_path
                // click event for Start reaches analytics.
                world.Run("click LockSprite");
                Assert.Null(world.Find("UIGuideWindow"));
                Assert.Contains("onEvent guide_path,click,Start", NativeApp.Analytics);

                world.Run("click Entry");
                world.Run("wait 2");
                Assert.Same(world.Find("Games/LuckySpin1").transform, Mask(world).topAnchor.target);
                Assert.Equal(1, PlayerPrefs.GetInt("guideStep1"));
                world.Run("click LockSprite");

                // Both steps have now run once, so the guide window does not come back after a
                // restart.
                world.Restart();
                world.Run("wait 2");
                Assert.Null(world.Find("UIGuideWindow"));
            }
        }

        /// <summary>
        /// Opens the guide window for a step through the window manager, skipping the home screen's
        /// own flow, so that the window decides for itself whether to show anything.
        /// </summary>
        static void ShowGuide(UIGuideWindow.GuideStep step)
        {
            UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Guide, new ShowWindowData { contextData = new DataGuideStep { GuideStep = step } });
        }

        [Fact]
        public void UnarmedStepOrStepWithoutItsObjectShowsNothingAndLaterDaysHaveNoGuide()
        {
            using (World world = new World(userType: "m"))
            {
                world.Run("wait 1");
                world.Run("click LockSprite");
                // Claim is not due yet, so asking for it opens nothing.
                ShowGuide(UIGuideWindow.GuideStep.Claim);
                Assert.Null(world.Find("UIGuideWindow"));

                // Spin is armed, but its wheel isn't on the home screen: the step waits for it.
                ShowGuide(UIGuideWindow.GuideStep.Spin);
                Assert.Null(world.Find("UIGuideWindow"));
                Assert.Equal(0, PlayerPrefs.GetInt("guideStep1"));
                Assert.True(UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.Spin));

                // Moving the server user to day 2 means Spin is no longer due, even though its
                // flag was never set.
                WalletTests.ChangeServerUser(world, "day", 2);
                Assert.False(UIGuideWindow.CheckNeedShowGuide(UIGuideWindow.GuideStep.Spin));
            }
        }
    }
}
