/*
 * A timed tapping game. Enabling resets the coins, shows the full duration and slides the tap
 * button to y -604, and then shows a start countdown; when that finishes, play begins and a
 * coroutine counts the duration down in 50 ms steps. A press during play, counted at most once per
 * 0.05 s, plays a sound, launches five fading sprites on curved paths and a "+N" coin label, and
 * adds the per-hit coins. When time runs out, presses stop counting and the score goes to
 * Gift3Network.PlayGame; OnHitReward gets the reward, or null on a network error.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Module.Game;
using Bridge.Data;
using NorsaRia.Scripts.Bridge;
using GiftUtils;
using GiftClient;

namespace View.Holder
{

    public class TapCatHolder : BaseCatHolder
    {
        public GameObject TapButton;
        public UISprite TapCat;
        private bool isBegining = false;
        public UILabel coinsAmount;
        public UILabel countDownTime;
        private int coins = 0;
        public CountDownLabel beginCountLabel;

        /// <summary>
        /// Receives the game reward, or null when the request fails, so listeners must handle null.
        /// </summary>
        public System.Action<GameReward> OnHitReward;

        private float m_totalTime = 0;
        /// <summary>
        /// 0.05 s is both the shortest gap between counted presses and the countdown's wait per
        /// step, matching the 50 ms subtracted from the timer.
        /// </summary>
        private float m_intervalTime = 0.05f;

        //定义相同时间间隔，倒计时更加准确
        readonly System.TimeSpan _interval = new System.TimeSpan(0, 0, 0, 0, 50);
        void OnEnable()
        {
            coins = 0;
            coinsAmount.text = "x " + coins;
            // game_duration_time is in milliseconds; times 10000 gives TimeSpan ticks of 100 ns,
            // so 10000 ms shows 10 seconds.
            countDownTime.text = TimeUtils.Parse2FloatSecond(new System.TimeSpan(GameInfo.game_config.game_duration_time * 10000));
            isBegining = false;
            // The start countdown appears only after the 1 s slide has finished.
            TapButton.transform.DOLocalMoveY(-604, 1).OnComplete(() => {
                beginCountLabel.gameObject.SetActive(true);
            });
        }

        void Start()
        {
            // The button and the cat sprite both use the same press handler.
            UIEventListener.Get(this.TapButton).onPress = onCatPressed;
            UIEventListener.Get(TapCat.gameObject).onPress = onCatPressed;
            
            // isBegining is set only once the start countdown ends, so earlier presses are
            // ignored.
            beginCountLabel.CountFinish = () =>
            {
                beginCountLabel.gameObject.SetActive(false);
                StartCoroutine(CountDown(GameInfo.game_config.game_duration_time));
                isBegining = true;
            };


        }

        void onCatPressed(GameObject o, bool state)
        {
            // Ignores presses before the start countdown ends and after the timer runs out.
            if (!isBegining)
            {
                return;
            }
            // Level 2 uses the gold cat sprites.
            if (GameInfo.game_level == 2)
            {
                TapCat.spriteName = state ? "catPressed_gold@3x" : "catNormal_gold@3x";
            }
            else
            {
                TapCat.spriteName = state ? "catPressed@3x" : "catNormal@3x";
            }
            // Both press and release swap the sprite, but only a press can add coins.
            if (state)
            {
                // With m_totalTime starting at 0, a press at 1.00 s counts, one at 1.03 s is
                // ignored, and one at 1.06 s counts.
                if (Time.time - m_totalTime >= m_intervalTime)
                {
                    m_totalTime = Time.time;
                    UIFrameWork.AudioController.Instance.SoundPlay("cat");
                    CountCoins();
                }
            }
        }
        public void CountCoins()
        {
            Vector3 catLocalCenter = new Vector3(0, 500);
            // Five sprites are launched per counted hit, all positioned relative to this
            // transform.
            for (int k = 0; k < 5; k++)
            {
                var path = new System.Collections.Generic.List<Vector3>();
                GameObject item = Object.Instantiate(Resources.Load<GameObject>("Prefabs/SingleSprite"), this.transform);
                item.transform.localPosition = new Vector3(0, 200);
                UISprite sprite = item.GetComponent<UISprite>();
                sprite.atlas = Resources.Load<UIAtlas>("Atlas/TapCat");
                // Random.Range with int bounds excludes the upper one, so each sprite is a star or
                // a triangle with even odds.
                sprite.spriteName = (UnityEngine.Random.Range(0, 2) == 0) ? "img_star@3x" : "img_triangle@3x";
                sprite.MakePixelPerfect();
                item.transform.localScale = new Vector3(1.2f, 1.2f);
                // The start lies within ±40 x and ±20 y of the cat centre at (0, 500).
                Vector3 startPoint = catLocalCenter + GetRandomeLocation(40, 20);
                // The control point is pushed 100 left or right and 100 up, so the arc bulges to
                // one side.
                Vector3 midPoint = catLocalCenter + GetRandomeLocation(20, 20) + new Vector3(UnityEngine.Random.Range(0, 2) == 0 ? 100 : -100, 100);
                // The end spreads by a third of the screen width, then moves 600 left or right and
                // 800 down.
                Vector3 endPoint = catLocalCenter + GetRandomeLocation(NGUITools.screenSize.x / 3, 220) + new Vector3(UnityEngine.Random.Range(0, 2) == 0 ? 600 : -600, -800);

                // Eleven samples at t = 0, 0.1, … 1 trace the curve from start through the control
                // point's pull to end.
                for (int i = 0; i <= 10; i++)
                {
                    path.Add(Cala(i / 10f, startPoint, midPoint, endPoint));
                }

                // Follows the samples as a 1.5 s Catmull-Rom path and destroys the sprite when it
                // arrives.
                DOTween.Sequence().Append(item.transform.DOLocalPath(path.ToArray(), 1.5f, PathType.CatmullRom, PathMode.Full3D))
                    .OnComplete(() =>
                    {
                        NGUITools.Destroy(item);
                        path.Clear();
                    });
                // Fades from 1 to 0.3 over the same 1.5 s as the flight.
                TweenAlpha alpha = item.AddComponent<TweenAlpha>();
                alpha.from = 1f;
                alpha.to = 0.3f;
                alpha.duration = 1.5f;
                alpha.PlayForward();
            }
            GameObject hitCoins = Object.Instantiate(Resources.Load<GameObject>("Prefabs/HitCoins"), this.transform);
            // The coin label drifts to a random x between -100 and 100 at y 800.
            int x = NGUITools.RandomRange(-100, 100);
            hitCoins.GetComponent<TweenPosition>().to = new Vector3(x, 800, 0);
            hitCoins.SetActive(true);
            // With 5 coins per hit, the label reads "+5" and the total grows by 5.
            hitCoins.GetComponent<Widget.HitCoins>().coinsCount.text = string.Format("+{0}", this.GameInfo.game_config.coin_count_for_one_hit);
            this.coins += this.GameInfo.game_config.coin_count_for_one_hit;
            this.coinsAmount.text = "x " + this.coins;
        }

        Vector3 GetRandomeLocation(float x, float y)
        {
            return new Vector3(UnityEngine.Random.Range(-x, x), UnityEngine.Random.Range(-y, y));
        }
        /// <summary>
        /// Quadratic Bézier: (1−t)²·p0 + 2(1−t)t·p1 + t²·p2; at t = 0.5 that is 0.25·p0 + 0.5·p1 +
        /// 0.25·p2.
        /// </summary>
        Vector3 Cala(float t, Vector3 p0, Vector3 p1, Vector3 p2)
        {
            float u = 1f - t;
            float tt = t * t;
            float uu = u * u;
            Vector3 point = uu * p0;
            point += 2f * u * t * p1;
            point += tt * p2;
            return point;
        }

        /// <summary>
        /// Each step waits 0.05 s and takes 50 ms off both the counter and the shown span, so 10000
        /// ms takes 200 steps; the loop stops once the counter is zero or less.
        /// </summary>
        IEnumerator CountDown(long TimeInMS)
        {
            System.TimeSpan _timeSpan = new System.TimeSpan(TimeInMS * 10000);
            while (TimeInMS > 0)
            {
                yield return new WaitForSeconds(m_intervalTime);
                TimeInMS -= 50;
                _timeSpan = _timeSpan - _interval;
                countDownTime.text = TimeUtils.Parse2FloatSecond(_timeSpan);
            }
            // Cleared before the request, so no press adds coins while the result is pending.
            isBegining = false;
            // The score is coins divided by per-hit coins in integer division: 40 coins at 5 per
            // hit sends 8; Mathf.Max keeps the divisor at least 1.
            Gift3Network.PlayGame(new PlayGameRequest()
            {
                game_id = GameInfo.game_id,
                game_level = GameInfo.game_level,
                score = coins / Mathf.Max(GameInfo.game_config.coin_count_for_one_hit, 1)
            }, (GameReward output) =>
            {
                if (OnHitReward != null)
                {
                    OnHitReward(output);
                }
            }, (GiftUnityNetwork.NetworkError fail) =>
            {
                // A network error still calls back, with null in place of a reward.
                if (OnHitReward != null)
                {
                    OnHitReward(null);
                }
            });
        }
    }
}
