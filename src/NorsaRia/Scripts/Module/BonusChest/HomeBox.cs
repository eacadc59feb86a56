using Bridge.Data;
using GiftCore;
using GiftCore.General;
using LitJson;
using NorsaRia.Scripts.Bridge;
using NorsaRia.Scripts.Module.Game;
using NorsaRia.Scripts.View.HomeBox;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using View.Data;
using View.Window;

namespace NorsaRia.Scripts.Module.BonusChest
{
    /// <summary>
    /// A bonus chest of the home screen. Native keeps its state and reward, which a refresh reads:
    /// a locked chest opens its unlock window, whose button unlocks it through native; an unlocking
    /// chest shows a CooldownHolder until it is ready, then the ClickUnlockHolder; a ready chest
    /// opens through native and its reward goes to the home (EVENT_BOX_REWARD). The negative chest
    /// follows native's offer instead: taken, it closes the unlock window; done, it unlocks.
    /// </summary>
    public class HomeBox : MonoBehaviour
    {
        public enum BoxType
        {
            Golden,
            Silver,
            Negative
        }

        public BoxType boxType;
        public ClickUnlockHolder ClickUnlockHolder;
        public GameObject CooldownHolderPrefab;

        private BonusChestInfo _chest;
        private CooldownHolder _cooldownHolder;

        private string PlacementId
        {
            get
            {
                if (boxType == BoxType.Golden) return BonusChestConstant.gold_chest;
                if (boxType == BoxType.Silver) return BonusChestConstant.silver_chest;
                return BonusChestConstant.negative_chest;
            }
        }

        private WindowID UnlockWindow
        {
            get { return boxType == BoxType.Negative ? WindowID.WindowID_NegativeBoxUnlock : WindowID.WindowID_NormalBoxUnlock; }
        }

        void OnEnable()
        {
            if (boxType == BoxType.Negative)
            {
                NotificationController.Instance.AddNotificationListener(NotificationID.CLICKED_DUOFFER, OnClickedOffer);
                NotificationController.Instance.AddNotificationListener(NotificationID.DUOFFER_DOWNLOAD_FINISH, OnOfferDone);
            }
            Refresh();
        }

        void OnDisable()
        {
            NotificationController.Instance.RemoveEventListener(NotificationID.CLICKED_DUOFFER, OnClickedOffer);
            NotificationController.Instance.RemoveEventListener(NotificationID.DUOFFER_DOWNLOAD_FINISH, OnOfferDone);
        }

        void Refresh()
        {
            Gift3Bridge.Instance._RefreshBonusChest(new BonusChestRequest { placement_id = PlacementId }, OnChest);
        }

        /// <summary>Shows the chest as native answers it: locked, unlocking or ready.</summary>
        void OnChest(PlatformResponse platformResponse)
        {
            if (platformResponse.meta.code != 0 || string.IsNullOrEmpty(platformResponse.data))
            {
                return;
            }
            _chest = JsonMapper.ToObject<BonusChestInfo>(platformResponse.data);
            ClickUnlockHolder.gameObject.SetActive(_chest.status == "ready");
            if (_cooldownHolder != null)
            {
                Destroy(_cooldownHolder.gameObject);
                _cooldownHolder = null;
            }
            if (_chest.status == "unlocking")
            {
                _cooldownHolder = Instantiate(CooldownHolderPrefab, transform).GetComponent<CooldownHolder>();
                _cooldownHolder.SetCooldownTime(_chest.remain_time);
                _cooldownHolder.doWhenCountFinish = Refresh;
            }
        }

        public void OnBoxClick()
        {
            if (_chest == null)
            {
                return;
            }
            if (_chest.status == "locked")
            {
                UICenterMasterManager.Instance.ShowWindow(UnlockWindow, new ShowWindowData
                {
                    contextData = new DataBonusChestUnlock
                    {
                        BoxType = boxType == BoxType.Golden ? DataBonusChestUnlock.BonusChestUnlockType.Gold : DataBonusChestUnlock.BonusChestUnlockType.Silver,
                        reward = _chest.reward,
                        videoIsReady = _chest.video_ready,
                        unlockCallback = OnUnlockClick
                    }
                });
            }
            else if (_chest.status == "ready")
            {
                Gift3Bridge.Instance._DoBonusChest(new BonusChestRequest { placement_id = PlacementId }, platformResponse =>
                {
                    if (platformResponse.meta.code != 0)
                    {
                        return;
                    }
                    NotificationController.Instance.SendNotification(UIHomeWindow.EVENT_BOX_REWARD,
                        JsonMapper.ToObject<BonusChestInfo>(platformResponse.data), boxType.ToString());
                    Refresh();
                });
            }
        }

        /// <summary>The negative chest unlocks through native's offer, the others through the video.</summary>
        void OnUnlockClick()
        {
            if (boxType == BoxType.Negative)
            {
                Gift3Bridge.Instance.ShowNegativeNativeDialog(_chest.reward);
                return;
            }
            UICenterMasterManager.Instance.CloseWindow(UnlockWindow);
            Unlock();
        }

        /// <summary>Unlocks through native and asks native to remind the user when the chest is ready.</summary>
        void Unlock()
        {
            Gift3Bridge.Instance._UnlockBonusChest(new BonusChestRequest { placement_id = PlacementId }, platformResponse =>
            {
                OnChest(platformResponse);
                if (_chest.status != "unlocking")
                {
                    return;
                }
                AppUnityBridge.Instance.RemindLocalNotify(JsonMapper.ToJson(new RemindLocalNotifyInfo
                {
                    remind_type = RemindLocalNotifyConstant.type_chest_full,
                    time = TimeUtils.GetTimeStamp() + _chest.remain_time,
                    desc = RemindLocalNotifyConstant.type_chest_full_desc
                }));
            });
        }

        /// <summary>The user took native's offer: its unlock window goes.</summary>
        void OnClickedOffer(Notification notification)
        {
            UICenterMasterManager.Instance.CloseWindow(WindowID.WindowID_NegativeBoxUnlock);
        }

        /// <summary>Native's offer is done: the negative chest unlocks.</summary>
        void OnOfferDone(Notification notification)
        {
            Unlock();
        }
    }
}
