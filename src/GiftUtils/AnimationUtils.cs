using DG.Tweening;
using UnityEngine;

namespace GiftUtils
{
    public static class AnimationUtils
    {
        /// <summary>
        /// A button's endless "tap me" bounce: it dips a tenth of offset from its rest height y,
        /// comes back and rests, again and again.
        /// </summary>
        public static Sequence GetBtnPunchAnim(this Transform target, float y, float offset)
        {
            return DOTween.Sequence()
                .Append(target.DOLocalMoveY(y + offset * 0.1f, 0.15f))
                .Append(target.DOLocalMoveY(y, 0.15f))
                .AppendInterval(0.7f)
                .SetLoops(-1);
        }
    }
}
