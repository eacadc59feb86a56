/*
 * Checks how launch routes a login by user type and how the login survives restarts, debug
 * user-type switches, user deletion and a stopped server. A "g" user gets the basketball
 * GameController and its GuideView, and an "m" user gets the gift scene with a CommonController.
 * The last test runs the launch by hand: it stops the server, reads the failure reported to
 * native, then restarts the server and sends native's retry message.
 */
using GameServer;
using GiftClient;
using Native;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class LaunchTests
    {
        /// <summary>
        /// Throws when no user is logged in, because it dereferences CurrentUser.
        /// </summary>
        static string UserId() { return Singleton<GiftUserInfoCache>.Instance.CurrentUser.user_id; }

        [Fact]
        public void GoodUserGetsTheBasketballGame()
        {
            using (World world = new World(userType: "g"))
            {
                // The user record handed to the native side carries the user type as "ut".
                Assert.Contains("\"ut\":\"g\"", NativeApp.User);
                Assert.NotNull(Object.FindObjectOfType<GameController>());
                Assert.Contains("GuideView", world.Screen());
            }
        }

        [Fact]
        public void MoneyUserGetsTheGiftApp()
        {
            using (World world = new World(userType: "m"))
            {
                Assert.Equal("m", Singleton<GiftUserInfoCache>.Instance.CurrentUser.ut);
                Assert.Equal(GiftAppLaunchControl.GIFT_SCENE, SceneManager.GetActiveScene().name);
                Assert.NotNull(world.Find("CommonController"));
                Assert.Null(Object.FindObjectOfType<GameController>());
            }
        }

        [Fact]
        public void RestartLogsInAsTheSameUser()
        {
            using (World world = new World(userType: "m"))
            {
                string id = UserId();
                world.Restart();
                Assert.Equal(id, UserId());
                Assert.Equal(GiftAppLaunchControl.GIFT_SCENE, SceneManager.GetActiveScene().name);
            }
        }

        [Fact]
        public void DebugUserTypeAndDeleteUserLaunchAgain()
        {
            using (World world = new World(userType: "g"))
            {
                string id = UserId();
                // A debug switch of user type logs in again as the same account: after five frames
                // the id is unchanged, ReloginSucceed is logged and the gift scene is active.
                GiftAppLaunchControl.Instance.ChangeUserTypeInDebugMode("m");
                world.Run("frames 5");
                Assert.Equal(id, UserId());
                Assert.Contains("ReloginSucceed", string.Join("\n", world.Log));
                Assert.Equal(GiftAppLaunchControl.GIFT_SCENE, SceneManager.GetActiveScene().name);

                GiftAppLaunchControl.Instance.ChangeUserTypeInDebugMode("g");
                world.Run("frames 10");
                Assert.Contains("GuideView", world.Screen());

                // Deleting the user is reported to native, and the next login comes back with a
                // different user id.
                GiftAppLaunchControl.Instance.DeleteUser();
                world.Run("frames 5");
                Assert.Contains("native: user deleted", world.Log);
                Assert.NotEqual(id, UserId());
            }
        }

        [Fact]
        public void StoppedServerReportsLoginFailUntilNativeTriesAgain()
        {
            // start: false leaves the launch to the test, so the server can be stopped between
            // building the first scene and the login.
            using (World world = new World(start: false))
            {
                Host.Launch.MakeFirstScene(world.DataFolder, "g");
                GiftServer.Stop();
                world.Run("frames 60");
                // The login fails with the request's NO_ANSWER prefix, no user is cached and the
                // game stays in the Launch scene.
                Assert.StartsWith(GiftClientRequest<LoginOperation, LoginInput, LoginOutput>.NO_ANSWER + ": ", NativeApp.LoginFailure);
                Assert.Null(Singleton<GiftUserInfoCache>.Instance.CurrentUser);
                Assert.Null(Object.FindObjectOfType<GameController>());
                Assert.Equal("Launch", SceneManager.GetActiveScene().name);

                int tries = 0;
                // Counts how often notification 1002 fires during the retry; the test expects
                // exactly one.
                NotificationController.Instance.AddNotificationListener(1002u, n => tries++);
                // The server has to be back up before native's _OnTryLoginAgain message arrives; a
                // retry that succeeds clears LoginFailure and reaches GuideView.
                Host.Launch.StartServer(world.DataFolder, "g");
                NativeApp.SendToUnity("GiftAccountBridge", "_OnTryLoginAgain", "");
                world.Run("frames 60");
                Assert.Equal(1, tries);
                Assert.Null(NativeApp.LoginFailure);
                Assert.Contains("GuideView", world.Screen());
            }
        }
    }
}
