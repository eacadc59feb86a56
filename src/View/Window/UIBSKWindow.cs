/*
 * Hosts the basketball game inside the window framework. It hands GameInfo to the start
 * controller, sets the money-user game settings, and turns the controller's callbacks into window
 * changes. The common bars hide while a round plays and return on reward or failure; a reward also
 * keeps the lock collider and opens the reward display. While enabled, two adventure notifications
 * show and hide the network loading overlay.
 */
using Module;
using UIFrameWork;
using UnityEngine;

namespace View.Window {
    public class UIBSKWindow : UIBaseGameWindow {
        public StartControllerMoneyUser StartControllerMoneyUser;
        /// <summary>
        /// This window loads no per-level UI.
        /// </summary>
        protected override void LoadUiByLevel(int gameInfoGameLevel) {
            return;
        }

        public override void InitWindowOnAwake() {
            InitWindowCoreData();
        }

        private void OnEnable() {
            base.OnEnable();
            Singleton<NotificationController>.Instance.AddNotificationListener(g3_lib.MoneyUser.NotificationId.AdventureAnulus, OnPlayGame);
            Singleton<NotificationController>.Instance.AddNotificationListener(g3_lib.MoneyUser.NotificationId.AdventureAnulusClose, OnEndGame);
        }

        private void OnDisable() {
            base.OnDisable();
            Singleton<NotificationController>.Instance.RemoveEventListener(g3_lib.MoneyUser.NotificationId.AdventureAnulus, OnPlayGame);
            Singleton<NotificationController>.Instance.RemoveEventListener(g3_lib.MoneyUser.NotificationId.AdventureAnulusClose, OnEndGame);
        }

        private void OnPlayGame(Notification notification) {
            ShowNetworkLoading();
        }

        private void OnEndGame(Notification notification) {
            HideNetworkLoading();
        }

        protected override void SetWindowId() {
            ID = WindowID.WindowID_Game_BSK;
        }

        protected override void InitWindowCoreData() {
            base.InitWindowCoreData();
            // Opening this window hides the others.
            windowData.showMode = UIWindowShowMode.HideOtherWindow;
            windowData.navigationMode = UIWindowNavigationMode.NormalNavigation;
        }


        /// <summary>
        /// Game length comes from the remote basketball config when present and is 15 seconds
        /// otherwise. RemoteConfig and misc_config must already be set; BSKBridge sets RemoteConfig
        /// on awake.
        /// </summary>
        public override void initView(GameInfo gameInfo) {
            base.initView(gameInfo);
            this.StartControllerMoneyUser.GameInfo = gameInfo;
            g3_lib.MoneyUser.MoneyUserGameConfig.Instance.IsMoneyUser = true;

            var skinGameInMoneyConfig = NorsaRia.Scripts.GameManager.getInstance().RemoteConfig.misc_config.skin_game_in_money_config;
            float gameDuration = 15f;
            if (skinGameInMoneyConfig != null && skinGameInMoneyConfig.basketball != null) {
                gameDuration = skinGameInMoneyConfig.basketball.game_duration_in_seconds;
            }
            g3_lib.MoneyUser.MoneyUserGameConfig.Instance.GameDuration = gameDuration;
            g3_lib.MoneyUser.MoneyUserGameConfig.Instance.GameLevel = gameInfo.game_level;
        }
        

        /// <summary>
        /// Wires the start controller's three callbacks. A reward stores curGameReward before
        /// calling showReward.
        /// </summary>
        protected override void InitInStart() {
            StartControllerMoneyUser.onReward = (gameReward) => {
                this.CommonBars.gameObject.SetActive(true);
                this.ShowLockCollider();

                curGameReward = gameReward;
                showReward("Basketball");
            };
            StartControllerMoneyUser.onFail = () => {
                this.CommonBars.gameObject.SetActive(true);
                this.HideLockCollider();
            };
            StartControllerMoneyUser.onGameStart = () => {
                this.ShowLockCollider();
                if (null != this.CommonBars) {
                    this.CommonBars.gameObject.SetActive(false);
                }
            };
        }
    }
}
