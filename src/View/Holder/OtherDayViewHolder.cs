using UnityEngine;
using View.Map;
using GiftUtils;
using Module;

namespace View.Holder
{
    /// <summary>
    /// 过去和未来的面板
    /// </summary>
    public class OtherDayViewHolder : MonoBehaviour
    {
        [HideInInspector]
        public DayInfo dayInfo;
        public UILabel dayNumber;
        public UILabel maxReward;
        public UISprite cover;

      /// <summary>
      /// Past and future days show only the number, the cover and the maximum reward, with no
      /// progress.
      /// </summary>
      private void Start()
      {
        dayNumber.text = dayInfo.day.ToString();
        

        cover.spriteName = ResUtils.getDayCoverNameByIndex(dayInfo.day);
        maxReward.text = string.Format("Estimated income up to {0}", dayInfo.max_reward);
      }
    }
}
