using System;
using UnityEngine;
using GiftClient;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
/// <summary>
/// 抢红包动画的单个体力、KEY、金币类型
/// </summary>
public class GiftGrabRewardItem : MonoBehaviour
{
    Dictionary<string, GameObject> _allobjects;
    public enum GiftGrabRewardType
    {
        cross,
        coin,
        heart,
        card,
        extra_reward
    }

    GiftGrabSingleStageReward RewardInfo;

    [HideInInspector]
    public UISprite RewardImg;
    [HideInInspector]
    public UILabel RewardCount;

    void Awake()
    {
        _allobjects = GameUIUtils.CollectAllGameObjects(this.gameObject);
        RewardImg = _allobjects["RewardImg"].GetComponent<UISprite>();
        RewardCount = _allobjects["RewardCount"].GetComponent<UILabel>();
    }
    /// <summary>
    /// Sets the icon and amount, then hides both, so a later animation step decides when the reward
    /// shows.
    /// </summary>
    public void RefreshUI(GiftGrabSingleStageReward rewardInfo)
    {
        // Sprite names follow "reward_get_" plus the reward type, so each reward type needs a
        // matching sprite in the atlas.
        RewardImg.spriteName = "reward_get_" + rewardInfo.reward_type;
        RewardCount.text = rewardInfo.reward;

        RewardImg.gameObject.SetActive(false);
        RewardCount.gameObject.SetActive(false);
    }
    /// <summary>
    /// 红包奖励相加时使用
    /// </summary>
    public static string AddReward(string reward1, string reward2)
    {
        return (RewardToDouble(reward1) + RewardToDouble(reward2)).ToString(CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// 红包动画内部投影用
    /// </summary>
    public static double RewardToDouble(string reward)
    {
        if (string.IsNullOrEmpty(reward))
        {
            return 0;
        }
        // Double.Parse throws if anything is left besides a number, such as a comma or a currency
        // sign other than "$". The point is the decimal point whatever the device's culture.
        return Double.Parse(Regex.Replace(reward, @"[a-zA-Z\$]", string.Empty, RegexOptions.IgnoreCase), CultureInfo.InvariantCulture);
    }


}
