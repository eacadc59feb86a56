/*
 * Drives a map reward box. Active shows the available look with an endless shake, and End stops
 * the shake and shows the unavailable look. Play tracks the level start, tells the delegate and
 * asks the server to play. Success calls OnRewardCallback and then showReward; failure calls
 * OnRewardCallback and then OnFail. showReward adds a star at once, then after 0.8 s shows the
 * reward, and in its completion callback tracks the finish, adds the coins and calls OnRewarded.
 */
using System;
using System.Collections;
using Bridge.Data;
using DG.Tweening;
using NorsaRia.Scripts;
using NorsaRia.Scripts.Bridge;
using GiftClient;
using NorsaRia.Scripts.Module.Analysis;
using UnityEngine;

namespace Widget.Game
{
    public class AdEntry : BaseGame
    {
        public GameObject InAvailableObject;

        public GameObject AvailableObject;

        public GameObject Light;

        private Tweener _BoxAnim;

        public IAdEntryDelegate AdEntryDelegate;

        public override void Play()
        {
            TrackCenter.Instance.OnMainGameStartLevel(GameInfo.game_id, GameInfo.game_level, 1);
            if (AdEntryDelegate != null)
            {
                AdEntryDelegate.OnClickAdEntry();
            }

            var req = new PlayGameRequest
            {
                game_id = GameInfo.game_id,
                game_level = GameInfo.game_level
            };
            Gift3Network.PlayGame(req, delegate(Module.Game.GameReward output)
            {
                if (AdEntryDelegate != null)
                {
                    AdEntryDelegate.OnRewardCallback();
                }

                showReward(output);
            }, delegate(GiftUnityNetwork.NetworkError fail)
            {
                if (AdEntryDelegate != null)
                {
                    AdEntryDelegate.OnRewardCallback();
                    AdEntryDelegate.OnFail();
                }
            });
        }

        public override void Active()
        {
            AvailableObject.SetActive(true);
            InAvailableObject.SetActive(false);
            Light.SetActive(true);

            // Shakes the scale for 2 s at strength 0.3, with vibrato 5 and randomness 180;
            // SetLoops(-1) repeats this until End kills it.
            _BoxAnim = transform.DOShakeScale(2f, 0.3f, 5, 180f).SetLoops(-1);
        }

        public override void End()
        {
            if (_BoxAnim != null)
            {
                _BoxAnim.Kill();
            }

            InAvailableObject.SetActive(true);
            AvailableObject.SetActive(false);
            Light.SetActive(false);
        }

        private void showReward(Module.Game.GameReward curGameReward)
        {
            GameManager.getInstance().AddCollectedStar(1);

            // Level 1 or below reports MapBottomBox and higher levels report MapTopBox; the box
            // always counts as a big win.
            var ShowAdReq = new ShowAdRequest
            {
                reward_from = GameInfo.game_level <= 1 ? "MapBottomBox" : "MapTopBox",
                reward_count = curGameReward.reward,
                is_big_win = true,
            };

            StartCoroutine(DelayAction(0.8f, () =>
            {
                CommonController.Instance.showReward(ShowAdReq, () =>
                {
                    TrackCenter.Instance.OnPlayGame(GameInfo.game_id, GameInfo.game_level, 1);
                    TrackCenter.Instance.OnMainGameFinishLevel(GameInfo.game_id, GameInfo.game_level, 1);
                    // Coins are added only in the completion callback of the reward display, not
                    // when the server answers.
                    GameManager.getInstance().AddCoins(curGameReward.reward);
                    if (AdEntryDelegate != null)
                    {
                        AdEntryDelegate.OnRewarded(curGameReward);
                    }
                });
            }));
        }

        protected IEnumerator DelayAction(float delayTime, Action action)
        {
            yield return new WaitForSeconds(delayTime);
            action();
        }
    }
}
