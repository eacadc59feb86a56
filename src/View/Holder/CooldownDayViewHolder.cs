/*
 * Fills a cooling-down day panel from dayInfo in Start and counts down to that day's stored end
 * time. The label refreshes once per second of frame time, and doWhenCountFinish runs once when no
 * time remains.
 */
using System;
using NorsaRia.Scripts;
using GiftUtils;
using Module;
using UnityEngine;

namespace View.Holder
{
    /// <summary>
    /// 冷却事件的面板。
    /// </summary>
    public class CooldownDayViewHolder : MonoBehaviour
    {
        /// <summary>
        /// Must be set before Start runs.
        /// </summary>
        [HideInInspector] public DayInfo dayInfo;

        public UILabel dayNumber;
        public UILabel rate;
        public UILabel coolDownLabel;
        public UILabel maxReward;
        public UISprite cover;

        public Action doWhenCountFinish;
        bool CountFinish = false;

        private long endTimeStamp;
        private float m_deltaTime;
        private long cooldownRemainTime;

        void Start()
        {
            dayNumber.text = dayInfo.day.ToString();
            // Shows collected and total stars; 2 of 5 gives "2/5".
            rate.text = dayInfo.collected_star + "/" + dayInfo.star_count;
            cover.spriteName = ResUtils.getDayCoverNameByIndex(dayInfo.day);
            // A max_reward of 5 gives "Estimated income up to 5"; the stored end time read next
            // must exist under "cooling_down_" plus the day number, for day 3 "cooling_down_3",
            // and hold a whole number.
            maxReward.text = string.Format("Estimated income up to {0}", dayInfo.max_reward);

            //存储的是当前时间+服务器返回的冷却时间
            endTimeStamp = long.Parse(PlayerPrefs.GetString("cooling_down_" + dayInfo.day));
            //重新计算
            setCoolDownLabel();
        }

        void setCoolDownLabel()
        {
            // The remaining time is divided by 1000 before formatting; it can be zero or negative.
            cooldownRemainTime = endTimeStamp - TimeUtils.GetTimeStamp();
            coolDownLabel.text = TimeUtils.GetTimeFormat(cooldownRemainTime / 1000f);
        }

        private void Update()
        {
            if (cooldownRemainTime > 0)
            {
                // Frame times add up, and subtracting 1 keeps the leftover fraction so ticks stay
                // one second apart.
                m_deltaTime += Time.deltaTime;
                if (m_deltaTime >= 1)
                {
                    setCoolDownLabel();
                    m_deltaTime -= 1;
                }
            }
            else
            {
                // CountFinish keeps the callback to a single call.
                if (!CountFinish)
                {
                    CountFinish = true;
                    if (doWhenCountFinish != null)
                    {
                        doWhenCountFinish();
                    }
                }
            }
        }
    }
}
