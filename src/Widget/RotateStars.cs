/*
 * Star widget. On Start it loads a grid prefab sized by MaxCount and shows the first CurCount
 * stars. fly sends each shown star along a curved path to a target, starting them 0.2 s apart by
 * list index. Each arriving star adds one daily bonus star and is destroyed. The callback runs
 * once the count of landed stars reaches the count of launched stars.
 */
using System;
using System.Collections;
using DG.Tweening;
using NorsaRia.Scripts;
using UnityEngine;

namespace Widget
{
    
    public class RotateStars : StarsBar
    {
        private int _fliedStarCount;
        private int _readyFlyStarCount;

        public void fly(Vector3 endPosition, Action action)
        {
            // The target is made relative to this widget by subtracting its local position.
            endPosition -= transform.localPosition;
            for (int i = 0; i < Stars.Count; i++)
            {
                var star = Stars[i];
                // Hidden stars are skipped, but the delay still uses the list index; if only stars
                // 0 and 2 are shown, they start at 0 s and 0.4 s.
                if (!star.isActiveAndEnabled)
                {
                    continue;
                }
                // Counted here before any coroutine runs, so the total is fixed before the first
                // star can land.
                _readyFlyStarCount++;
                StartCoroutine(DelayAction(0.2f*i, () =>
                {
                    
                    var starSprite = star.GetComponent<UISprite>();
                    starSprite.depth = 100;
                    
                    var startPosition = star.transform.localPosition;
                    // The CatmullRom path passes through a midpoint pushed 120 units right, which
                    // bends each 1.2 s flight into an arc.
                    star.transform.DOLocalPath(new[]
                            {startPosition, (startPosition + endPosition) / 2 + new Vector3(120, 0, 0), endPosition}, 1.2f,
                        PathType.CatmullRom,PathMode.Full3D,10)
                        .OnComplete(() =>
                        {
                            _fliedStarCount++;
                            if (_fliedStarCount>=_readyFlyStarCount && action!=null)
                            {
                                action();
                            }
                            GameManager.getInstance().AddDailyBonusStars(1);
                            NGUITools.DestroyImmediate(star.gameObject);
                        });
   


                }));
            }

            // The sound follows the number of stars launched, and zero or one launched star gives
            // the single-star sound.
            if (_readyFlyStarCount<=1)
                UIFrameWork.AudioController.Instance.SoundPlay("single_star");
            else
            {
                UIFrameWork.AudioController.Instance.SoundPlay("multiple_stars");
            }
            

        }

        private IEnumerator DelayAction(float delayTime, Action action)
        {
            yield return new WaitForSeconds(delayTime);
            action();
        }

        private void Start()
        {
            string gridName =string.Empty;
            // MaxCount of 1, 3 or 4 selects the matching grid, and any other value loads the
            // five-star grid.
            if (MaxCount == 1)
            {
                gridName = "RotateStars1";
            }
            else if (MaxCount == 3)
            {
                gridName = "RotateStars3";
            }
            else if (MaxCount == 4)
            {
                gridName = "RotateStars4";
            }
            else
            {
                gridName = "RotateStars5";
            }
            var starGrid = Instantiate(Resources.Load<GameObject>("Prefabs/Widget/" + gridName),transform);
            var grid = starGrid.GetComponent<StarsGrid>();
            Stars = grid.Stars;
            foreach (var star in Stars)
            {
                star.hide();
            }

            initFixedStars(CurCount);
        }

        public void initFixedStars(int count)
        {
            // Shows stars 0 to count-1 and hides none; a count above the grid size indexes past
            // the list.
            for (int i = 0; i < count; i++)
            {
                Stars[i].show();
            }
        }
    }
}
