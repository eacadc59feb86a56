/*
 * Loops a twinkle on this star without end. Start hides it at once, then PlayIn and PlayOut call
 * each other through sequence callbacks.
 */
using DG.Tweening;
using NorsaRia.Scripts;
using UnityEngine;

namespace Widget
{
    public class TwinklingStar : MonoBehaviour
    {
        private UISprite starSprite;
        public float Duration = 0.8f;

        private void Start()
        {
            starSprite = GetComponent<UISprite>();
            // Zero-duration tweens hide the star at once, so the first PlayIn starts from full
            // transparency and zero scale.
            var fadeOut =
                DOTween.ToAlpha(() => starSprite.color, color => starSprite.color = color, 0, 0);
            var scaleOut = transform.DOScale(new Vector3(0, 0), 0);
            DOTween.Sequence()
                .Append(fadeOut)
                .Append(scaleOut).AppendCallback(PlayIn);
        }

        private void PlayIn()
        {
            // Each cycle moves the star to a random point within ±100 by ±75 and tilts it 0 to 89
            // degrees.
            float xOffset = Random.Range(-100f, 100f);
            float yOffset = Random.Range(-75f, 75f);
            starSprite.transform.localPosition = new Vector3(xOffset, yOffset);
            int rotateOffset = Random.Range(0, 90);
            starSprite.transform.localEulerAngles = new Vector3(0, 0, rotateOffset);
            var fadeIn =
                DOTween.ToAlpha(() => starSprite.color, color => starSprite.color = color, 1, Duration);

            var scaleIn = transform.DOScale(new Vector3(1, 1), Duration);

            // A random 0.8 to 2.5 s wait staggers the stars. Fade and scale then run one after the
            // other, taking 2×Duration in all.
            var waitTime = Random.Range(0.8f, 2.5f);

            DOTween.Sequence()
                .AppendInterval(waitTime)
                .Append(fadeIn)
                .Append(scaleIn).AppendCallback(PlayOut);
        }

        private void PlayOut()
        {
            var fadeOut =
                DOTween.ToAlpha(() => starSprite.color, color => starSprite.color = color, 0, Duration);
            var scaleOut = transform.DOScale(new Vector3(0, 0), Duration);

            DOTween.Sequence()
                .Append(fadeOut)
                .Append(scaleOut).AppendCallback(PlayIn);
        }
    }
}
