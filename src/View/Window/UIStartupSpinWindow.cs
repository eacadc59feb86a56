/*
 * Plays a single starter wheel spin and then shows the user's coin total in the big-win window.
 * startSpin adds a new TweenRotation to the container, and the tween's finish event calls
 * onFinishSpin by name. isPlaying blocks further spins from the first call until the big-win
 * window is closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NorsaRia.Scripts;
using GiftClient;
using UIFrameWork;
using UIFrameWork.Model;
using UnityEngine;
using View.Data;

namespace View.Window
{
    public class UIStartupSpinWindow : MonoBehaviour {
        public GameObject spinContainer;
        public AnimationCurve AnimationCurve;
        private bool isPlaying;

        public void startSpin()
        {
            if (isPlaying)
            {
                return;
            }
            
            isPlaying = true;
            var tweenRotation = spinContainer.AddComponent<TweenRotation>();
            // -360 * 8 is eight full turns, or -2880 degrees, spread over 5 seconds and shaped by
            // the inspector curve.
            tweenRotation.to = new Vector3(0, 0, -360 * 8);
            tweenRotation.duration = 5;
            tweenRotation.style = UITweener.Style.Once;
            tweenRotation.animationCurve = AnimationCurve;
            // The method is bound by its name string, so renaming onFinishSpin breaks the
            // callback; the empty parameter array matches its zero arguments.
            var onFinishEventDelegate = new EventDelegate(this, "onFinishSpin");
            onFinishEventDelegate.mParameters = new EventDelegate.Parameter[0];
            tweenRotation.onFinished.Add(onFinishEventDelegate);
        }

        public void onFinishSpin()
        {
            // The finished spin's tween is removed, so each spin runs on a tween of its own.
            Destroy(spinContainer.GetComponent<TweenRotation>());
            // Coins are read when the spin ends, not when the window appears 0.3 s later.
            int coins = Singleton<GiftUserInfoCache>.Instance.CurrentUser.coins;
            StartCoroutine(DelayAction(0.3f, () =>
            {
                UICenterMasterManager.Instance.ShowWindow(WindowID.WindowID_BigWin, new ShowWindowData
                {
                    contextData = new DataBigWin
                    {
                        reward = coins,
                        rewardFrom = "StarterReward",
                        doWhenWindowClosed = () =>
                        {
                            isPlaying = false;
                            // FINISH_STARTER_SPIN goes out 0.3 s after the reward window closes.
                            StartCoroutine(DelayAction(0.3f, () =>
                            {
                                Singleton<NotificationController>.Instance.SendNotification(GiftAppLaunchControl.FINISH_STARTER_SPIN);
                            }));
                        }
                    }
                });
            }));
        }

        /// <summary>
        /// Waits delayTime seconds on this component's coroutine, then runs action; deactivating or
        /// destroying the object stops it before action runs.
        /// </summary>
        protected IEnumerator DelayAction(float delayTime, Action action)
        {
            yield return new WaitForSeconds(delayTime);
            action();
        }
    }
}
