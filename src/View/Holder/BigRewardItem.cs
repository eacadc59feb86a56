using UnityEngine;
using GiftUtils;

namespace View.Holder
{
/// <summary>
/// BigReward奖励单个珍珠动画
/// </summary>
public class BigRewardItem : MonoBehaviour {

    public UISprite UiSprite;

}
}
