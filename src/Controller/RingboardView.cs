using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Controller
{
    /// <summary>
    /// One side's backboard with its ring and net. It slides in from its edge of the court and out
    /// again; a goal through it moves the ball's effect on by the clean shots in a row, and the
    /// ring and net take the special colours while the player is on fire.
    /// </summary>
    public class RingboardView
    {
        private const float SLIDE_DISTANCE = 6f;
        private const float SLIDE_TIME = 0.2f;
        private const int CLEAN_SHOTS_PER_EFFECT = 2;
        private const float GIANT_RING_SCALE = 1.5f;
        private const float NET_TRANSITION_TIME = 0.5f;

        public GameObject ringboard;
        private readonly RingBoardSide side;
        private readonly float restX;

        public RingboardView(GameObject ringboard, RingBoardSide side)
        {
            this.ringboard = ringboard;
            this.side = side;
            restX = ringboard.transform.localPosition.x;
        }

        private float OutX
        {
            get { return restX + (side == RingBoardSide.Left ? -SLIDE_DISTANCE : SLIDE_DISTANCE); }
        }

        public void Enter(bool animated = true)
        {
            DOTween.Kill(ringboard.transform);
            ringboard.SetActive(true);
            Vector3 position = ringboard.transform.localPosition;
            if (animated)
            {
                ringboard.transform.localPosition = new Vector3(OutX, position.y, position.z);
                ringboard.transform.DOLocalMoveX(restX, SLIDE_TIME);
            }
            else
            {
                ringboard.transform.localPosition = new Vector3(restX, position.y, position.z);
            }
        }

        public void Exit()
        {
            ringboard.transform.DOLocalMoveX(OutX, SLIDE_TIME).OnComplete(() => ringboard.SetActive(false));
        }

        public float RingboardPositionY()
        {
            return ringboard.transform.position.y;
        }

        /// <summary>
        /// A shot that wasn't clean ends the effect; every CLEAN_SHOTS_PER_EFFECT clean shots in
        /// one effect move the ball on from normal to bonus to ultimate.
        /// </summary>
        public void OnGoal(Ball ball, GoalSetting goalSetting)
        {
            BallEffectState effect = goalSetting.goalState.ballEffect;
            if (goalSetting.CleanCount == 0)
            {
                if (effect != BallEffectState.Normal)
                {
                    ball.EnterNormalStatus();
                }
            }
            else if (goalSetting.goalState.StateCleanCount >= CLEAN_SHOTS_PER_EFFECT)
            {
                if (effect == BallEffectState.Normal)
                {
                    ball.EnterBonusStatus();
                }
                else if (effect == BallEffectState.Bonus)
                {
                    ball.EnterUtilmateStatus();
                }
            }
            EnvironmentConfig config = MonoSingleton<GameController>.Instance.EnvironmentConfig;
            ringboard.transform.Find("ring").GetComponent<Image>().color = goalSetting.isOnFire ? config.ringSpeacialColor : config.ringNormalColor;
            ringboard.transform.Find("ring/net").GetComponent<Image>().color = goalSetting.isOnFire ? config.netSpeacialColor : config.netNormalColor;
            ringboard.transform.Find("board").GetComponent<Image>().sprite = goalSetting.isOnFire ? config.boardSpeacialSprite : config.boardNormalSprite;
        }

        public void ShowGoalAnimation()
        {
            ringboard.GetComponent<Animator>().SetTrigger("goal");
        }

        /// <summary>
        /// The giant hoop of a timed giant level: the ring with its net grows to GIANT_RING_SCALE.
        /// </summary>
        public void AddNetTransitionAnimation()
        {
            ringboard.transform.Find("ring").DOScale(GIANT_RING_SCALE, NET_TRANSITION_TIME);
        }

        /// <summary>
        /// A won round's end: the board in play gives way to the ring's and the board's explosions.
        /// A board that is out of play keeps still.
        /// </summary>
        public void BeginExplode(GameObject ringEffect, GameObject boardEffect)
        {
            if (!ringboard.activeSelf)
            {
                return;
            }
            ringEffect.GetComponent<ParticleSystem>().Play();
            boardEffect.GetComponent<ParticleSystem>().Play();
            ringboard.SetActive(false);
        }
    }
}
