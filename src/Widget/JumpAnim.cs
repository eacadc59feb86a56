/*
 * Loops a squash-and-jump on TargetGameObject. After a 1 s wait it squashes, rises by a quarter of
 * the sprite height, lands, squashes again and settles, about 1.87 s per cycle, then replays
 * itself. Pause ends the loop only when the current cycle finishes. Restart does nothing while the
 * sequence is playing.
 */
using DG.Tweening;
using UnityEngine;

namespace Widget
{
    public class JumpAnim : MonoBehaviour
    {
        public Transform TargetGameObject;
    
        private Tween sequenceTween;
        private float KEY_1_TIME = 0.246f;

        private bool isPaused;

        public void Restart()
        {
            // Once the loop has stopped after Pause, this check lets a new sequence be built.
            if (sequenceTween != null && sequenceTween.IsPlaying())
            {
                return;
            }
            isPaused = false;
            int height = TargetGameObject.GetComponent<UISprite>().height;
            // Offsets are taken from this y; a 100-unit-high sprite dips 5 below it and rises 25
            // above it.
            var targetY = TargetGameObject.localPosition.y;
            var key1 = DOTween.Sequence().Append(TargetGameObject.DOScale(new Vector3(1.1f, 0.9f), KEY_1_TIME))
                .Insert(0, TargetGameObject.DOLocalMoveY(targetY - 0.05f * height, KEY_1_TIME));

            var key2 = DOTween.Sequence().Append(TargetGameObject.DOScale(new Vector3(0.95f, 1f), KEY_1_TIME))
                .Insert(0, TargetGameObject.DOLocalMoveY(targetY + 0.25f * height, KEY_1_TIME));


            var key3 = DOTween.Sequence().Append(TargetGameObject.DOScale(new Vector3(1f, 1f), 0.164f))
                .Insert(0, TargetGameObject.DOLocalMoveY(targetY, 0.164f));

            var key4 = DOTween.Sequence().Append(TargetGameObject.DOScale(new Vector3(1.1f, 0.9f), 0.082f));

            var key5 = TargetGameObject.DOScale(new Vector3(1, 1), 0.131f);


            sequenceTween = DOTween.Sequence()
                .PrependInterval(1f)
                .Append(key1)
                .Append(key2)
                .Append(key3)
                .Append(key4)
                .Append(key5)
                .AppendCallback(() =>
                {
                    if (!isPaused)
                    {
                        // Replays the whole sequence, including the leading 1 s interval.
                        sequenceTween.Restart(true);
                    }
                });
        }

        public void Pause()
        {
            isPaused = true;
        }


        private void Start()
        {
            Restart();
        }
    }
}
