/*
 * Shows the daily bonus star count and opens either the gift grab game or the cash spin game,
 * chosen by the remote config switch need_show_gift_grab. The labels follow GameManager's star
 * changes from Start until OnDestroy removes the handler.
 */
using Bridge.Data;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Bridge;
using GiftClient;
using UIFrameWork;
using UnityEngine;
using View.Window;

namespace Widget
{
    public class DailySpin : MonoBehaviour
    {
        public UILabel starsLabel;
        public UILabel giftStarsLabel;
        public GameObject spinGame;
        public GameObject GrabGame;

        // Use this for initialization
        private void Start()
        {
            RefreshValue(GameManager.getInstance().DailyBonusStars);

            GameManager.getInstance().onDailyBonusStarsChanged += RefreshValue;

            // The same switch decides which entry object is visible here and which window
            // ShowCashSpinWindow opens.
            if (GameManager.getInstance().RemoteConfig.switchers_config.need_show_gift_grab)
            {
                GrabGame.SetActive(true);
                spinGame.SetActive(false);
            }
            else
            {
                spinGame.SetActive(true);
                GrabGame.SetActive(false);
            }
        }

        public void RefreshValue(int stars)
        {
            // Both labels show stars over the maximum; for example, 3 stars out of 10 reads
            // "3/10".
            starsLabel.text = stars + "/" + GameManager.getInstance().MaxStarCount;
            giftStarsLabel.text = stars + "/" + GameManager.getInstance().MaxStarCount;
        }

        public void ShowCashSpinWindow()
        {
            // Notification 28002 is sent before either window opens.
            Singleton<NotificationController>.Instance.SendNotification(28002u);
            
            if (GameManager.getInstance().RemoteConfig.switchers_config.need_show_gift_grab)
            {
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_GiftGrabStartGrab);
            }
            else
            {
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Cash_Spin);
            }
        }

        private void OnDestroy()
        {
            // Removing the handler stops GameManager from calling RefreshValue on this widget's
            // labels after it is destroyed.
            GameManager.getInstance().onDailyBonusStarsChanged -= RefreshValue;
        }
    }
}
