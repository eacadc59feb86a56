/*
 * Shows the map's offerwall box only when the remote config has trigger_offerwall_box and the
 * current day is at least its game_day. A click logs an event and opens the offerwall named in
 * that config.
 */
using UnityEngine;
using GiftCore.Offerwall;
using Module.User;
using NorsaRia.Scripts;
using GiftCore.General;

namespace View.Holder
{
    /// <summary>
    /// 底图上的Offerwall箱子。
    /// </summary>
    public class OfferwallBoxHolder : MonoBehaviour
    {
        private TriggerOfferwallBox _triggerOfferwallBox;

        private void Start()
        {
            _triggerOfferwallBox = GameManager.getInstance().RemoteConfig.misc_config.trigger_offerwall_box;
            // With game_day 3, the box hides on day 2 and shows from day 3 on.
            if(_triggerOfferwallBox != null && GameManager.getInstance().DayInfo.day >= _triggerOfferwallBox.game_day)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        void OnEnable()
        {
            // Sets onClick rather than adding to it, so enabling again does not stack handlers.
            // OnEnable runs before Start, so the handler can exist while the config is still
            // unread, hence the null check inside it.
            GetComponent<UIEventListener>().onClick = delegate (GameObject go)
            {
                AppUnityBridge.Instance.OnEvent("home_chest_click", "map_fyber_chest", "map_fyber_chest");
                if(_triggerOfferwallBox != null)
                {
                Singleton<OfferWallManager>.Instance.ShowOfferWallByName(_triggerOfferwallBox.offerwall_action);
                }
            };
        }
    }
}
