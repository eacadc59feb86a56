/*
 * One reel of a slot machine. startSlot spins its items downward by 60 units per frame with random
 * pressed sprites. stop sets the final sprites and a per-frame deceleration so the reel halts
 * after a computed distance. When speed reaches zero, the items bounce up, gameEnd runs and a stop
 * sound chosen by the reel's name plays. Index 2 must exist in slotItems, and the object name must
 * end in a digit.
 */
using System;
using DG.Tweening;
using NorsaRia.Scripts;
using GiftUtils;
using UIFrameWork;
using UnityEngine;

namespace Widget
{
    public class SlotLine : MonoBehaviour
    {
        public Transform[] slotItems;
        /// <summary>
        /// None until the first startSlot; Update moves items only in Running and SlowDown.
        /// </summary>
        private SlotState _slotState = SlotState.None;

        /// <summary>
        /// Items wrap within two item heights of zero, between -400 and 400.
        /// </summary>
        private const float ITEM_HEIGHT = 200f;

        private const float SLOW_DOWN_BACK_DISTANCE = 40f;

        private const float _ajustDistance = 40f;


        public delegate void TransformAction(Transform transform);



        private float slotSpeed;

        private float slotSpeedDelta;

        private float slotOffset;

        private bool hasLineMoveBack;

        private Action _gameEnd;

        private float _lastLocalPositionY;

        private void Start()
        {
            foreach (var slotItem in slotItems)
            {
                // Integer Random.Range excludes the upper bound, so indexes run from 1 to 4.
                slotItem.GetComponent<UISprite>().spriteName = ResUtils.getSlotNormalByIndex(UnityEngine.Random.Range(1, 5));
            }
        }

        private void Update()
        {
            if (_slotState == SlotState.Running)
            {
                foreach (var slotItem in slotItems)
                {
                    ChangeToPressedSprite(slotItem);
                    ChangeSlotItemPosition(slotItem, slotSpeed);
                }
            }
            else if (_slotState == SlotState.SlowDown)
            {
                slowDown();
            }
            // Only the reel whose name ends in 2 plays the rotation tick, once for each item
            // height that item 2 moves.
            if (name.Substring(name.Length - 1, 1).Equals("2"))
            {
                if (Mathf.Abs(_lastLocalPositionY - slotItems[2].localPosition.y)>=ITEM_HEIGHT)
                {
                    AudioController.Instance.SoundPlay("slots_rotation");
                    _lastLocalPositionY = slotItems[2].localPosition.y;
                }
            }
        }


        public void startSlot()
        {
            hasLineMoveBack = false;
            slotSpeed = 60;
            _slotState = SlotState.Running;
        }

        /// <summary>
        /// Item 2 gets the requested endIndex and the others random ones, so item 2 shows the
        /// result.
        /// </summary>
        public void stop(int endIndex,Action gameEnd)
        {
            Debug.Log("endIndex = " + endIndex);
            _gameEnd = gameEnd;
            _slotState = SlotState.SlowDown;
            for (int i = 0; i < slotItems.Length; i++)
            {
                var index = endIndex;
                if (i != 2)
                {
                    index = UnityEngine.Random.Range(1, 5);
                }
                slotItems[i].GetComponent<UISprite>().spriteName = ResUtils.getSlotNormalByIndex(index);
            }


            float localPositionY = slotItems[2].localPosition.y;
            Debug.Log("stop localPositionY = " + localPositionY);
            // Covers item 2's current y, one full pass of all items, the 40-unit bounce-back and a
            // 40-unit margin; at y 0 with 5 items that is 1080.
            float distance = localPositionY + ITEM_HEIGHT * slotItems.Length + SLOW_DOWN_BACK_DISTANCE + _ajustDistance;
            // The drop in speed per frame makes the sum of the falling speeds roughly equal
            // distance, from v squared over 2D minus v. With v 60 and D 1080, it is 3600/2100,
            // about 1.71 per frame, which stops the reel in about 35 frames.
            slotSpeedDelta = (float)(Math.Pow(slotSpeed, 2) / (2 * distance - slotSpeed));
        }

        private void slowDown()
        {
            // Speed is cut before the items move, so the stopping frame moves them by 0 after the
            // clamp.
            slotSpeed -= slotSpeedDelta;
            if (slotSpeed <= 0)
            {
                _slotState = SlotState.Idle;

                slotSpeed = 0;

                // Keeps the bounce to one per spin; startSlot clears the flag.
                if (!hasLineMoveBack)
                {
                    DoMoveBack();
                    hasLineMoveBack = true;
                }

                if (_gameEnd != null)
                {
                    _gameEnd();
                }

                // A name ending in n plays slots_stop followed by n+1; a last character that is
                // not a digit makes int.Parse throw.
                AudioController.Instance.SoundPlay("slots_stop" + (int.Parse(name.Substring(name.Length-1,1))+1));
            }

            foreach (var slotItem in slotItems)
            {
                ChangeSlotItemPosition(slotItem, slotSpeed);
            }
        }


        private void ChangeSlotItemPosition(Transform slotItem, float offsetY)
        {
            // Items that would pass -400 wrap to the top. At y -390 with an offset of 60, -450 ≤
            // -400, so y becomes 400 - 50 = 350.
            float absY = 2 * ITEM_HEIGHT;
            slotItem.localPosition = new Vector3(slotItem.localPosition.x,
                slotItem.localPosition.y - offsetY <= -absY
                    ? absY - Mathf.Abs(-absY + offsetY - slotItem.localPosition.y)
                    : slotItem.localPosition.y - offsetY, 0);
        }


        private void ChangeToPressedSprite(Transform slotItem)
        {
            UISprite spirte = slotItem.GetComponent<UISprite>();
            spirte.spriteName = ResUtils.getSlotPressedByIndex(UnityEngine.Random.Range(1, 5));
        }

        private void DoMoveBack()
        {
            foreach (var slotItem in slotItems)
            {
                // Both targets are read before the tweens run, so each item rises 20 and then to
                // 40 above where it stopped, over 0.2 s.
                DOTween.Sequence()
                    .Append(slotItem.DOLocalMoveY(slotItem.localPosition.y + 20, 0.1f).SetEase(Ease.Linear))
                    .Append(slotItem.DOLocalMoveY(slotItem.localPosition.y + 40, 0.1f).SetEase(Ease.Linear));
            }
        }

        private enum SlotState
        {
            None,
            Running,
            SlowDown,
            Idle
        }
    }
}
