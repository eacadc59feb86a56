/*
 * Counts two-finger taps and fires triggerAction after TriggerCount of them. Checks run only on
 * frames with exactly two touches. A finger counts as clicked when it ends less than Interval
 * seconds after it began, and both fingers must end in the same frame for one tap to count.
 */
using UnityEngine;

namespace Widget
{
    public class DoubleClickEvent : MonoBehaviour
    {
        public float Interval = 0.3f;
        public int TriggerCount = 5;

        private float _firstTouchBeganTime = 0;
        private float _secondTouchBeganTime = 0;

        private int _doubleClickCount = 0;

        public System.Action triggerAction;

        private void Update()
        {
            if (Input.touchCount == 2)
            {
                bool isFirstClick = false;
                bool isSecondClick = false;

                Touch firstTouch = Input.GetTouch(0);
                // Begin times are recorded only on frames with exactly two touches, so a finger
                // that lands while it is the only touch keeps an older stored time.
                if (firstTouch.phase == TouchPhase.Began)
                {
                    _firstTouchBeganTime = Time.time;
                }
                else if (firstTouch.phase == TouchPhase.Ended)
                {
                    if ((Time.time - _firstTouchBeganTime) < Interval)
                    {
                        isFirstClick = true;
                    }
                }

                Touch secondTouch = Input.GetTouch(1);
                if (secondTouch.phase == TouchPhase.Began)
                {
                    _secondTouchBeganTime = Time.time;
                }
                else if (secondTouch.phase == TouchPhase.Ended)
                {
                    if ((Time.time - _secondTouchBeganTime) < Interval)
                    {
                        isSecondClick = true;
                    }
                }

                if (isFirstClick && isSecondClick)
                {
                    if (++_doubleClickCount >= TriggerCount)
                    {
                        if (triggerAction != null)
                        {
                            triggerAction();
                        }
                        // Subtracting keeps any remainder. With one increment per tap it returns
                        // to 0: with TriggerCount 5, the fifth tap fires the action and leaves the
                        // count at 0.
                        _doubleClickCount = _doubleClickCount - TriggerCount;
                    }
                }
            }
        }
    }
}
