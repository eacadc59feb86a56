/*
 * Opens the home window at start and shows either a big-win window or a coin window for a reward.
 * Awake stores the component in the static Instance so other code can reach it. If more than one
 * exists, the last one to wake replaces the earlier one.
 */
using System;
using Bridge.Data;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using View.Data;

namespace NorsaRia.Scripts
{
    public class CommonController : MonoBehaviour
    {
        public static CommonController Instance;

        private void Awake()
        {
            Instance = this;
        }
        
        void Start()
        {

            UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Home);
        }

        
        public void showReward(ShowAdRequest adRequest, Action adStatus)
        {
            // is_big_win picks the window. Both windows get the reward count and source, and
            // adStatus runs when that window closes.
            if (adRequest.is_big_win) {
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_BigWin, new ShowWindowData() {
                    contextData = new DataBigWin() {
                        reward = adRequest.reward_count,
                        rewardFrom = adRequest.reward_from,
                        doWhenWindowClosed = adStatus,
                    },
                });
            } else {
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_Get_Coins, new ShowWindowData()
                {
                    contextData = new DataGetCoinsInfo()
                    {
                        coinsAmout = adRequest.reward_count,
                        coinsFrom = adRequest.reward_from,
                        doWhenWindowClosed = adStatus
                    }
                });
            }
        }
    }
}
