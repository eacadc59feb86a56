using System;
using Config;
using DG.Tweening;
using UIFrameWork;
using UnityEngine;
using Widget;

namespace NorsaRia.Scripts
{
    /// <summary>
    /// The bars over a gift window: the back button and the title bar with the coins. Won coins
    /// fly up to the title bar before they are added.
    /// </summary>
    public class CommonBars : MonoBehaviour
    {
        public GameButton BackButton;
        public TitleBar TitleBar;

        /// <summary>
        /// Shows "+reward" and flies it to the coins of the title bar; doWhenFinish runs when it
        /// arrives.
        /// </summary>
        public void showRewardCoins(int reward, Action doWhenFinish)
        {
            AudioController.Instance.SoundPlay(AudioConfig.COIN_APPEAR);
            GameObject coins = new GameObject("RewardCoins");
            coins.transform.SetParent(transform, false);
            coins.AddComponent<UILabel>().text = "+" + reward;
            DOTween.Sequence()
                .AppendInterval(0.5f)
                .AppendCallback(() => AudioController.Instance.SoundPlay(AudioConfig.GET_GOLD_FLY))
                .Append(coins.transform.DOLocalMove(TitleBar.transform.localPosition, 0.8f))
                .OnComplete(() =>
                {
                    NGUITools.Destroy(coins);
                    if (doWhenFinish != null)
                    {
                        doWhenFinish();
                    }
                });
        }
    }
}
