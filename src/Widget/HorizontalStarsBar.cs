/*
 * Horizontal star bar. On Start it loads a grid prefab sized by MaxCount, hides every star and
 * shows the first CurCount. Add and Subtract then show or hide one star at a time from that
 * position.
 */
using UnityEngine;

namespace Widget
{
    public class HorizontalStarsBar : StarsBar
    {
        private int _curIndex;

        public UISprite BgSprite;
        public void Add()
        {
            // Add stops at the list length; before Start the list is empty, so Add does nothing.
            if (_curIndex < Stars.Count)
                Stars[_curIndex++].show();
        }

        public void Subtract()
        {
            if (_curIndex > 0)
                Stars[_curIndex -= 1].hide();
        }

        private void Start()
        {
            // Level 1 or below gets the plain background, and higher levels get the gold one.
            BgSprite.spriteName = GameLevel <= 1 ? "lsBillboardBg@3x" : "GoldlsBillboardBg@3x";
            string gridName = string.Empty;
            // Any MaxCount other than 3 or 4, including 0, loads the five-star grid.
            if (MaxCount == 3)
            {
                gridName = "HorizontalStars3";
            }
            else if (MaxCount == 4)
            {
                gridName = "HorizontalStars4";
            }
            else
            {
                gridName = "HorizontalStars5";
            }

            var starGrid = Instantiate(Resources.Load<GameObject>("Prefabs/Widget/" + gridName),transform);
            var grid = starGrid.GetComponent<StarsGrid>();
            Stars = grid.Stars;
            foreach (var star in Stars)
            {
                star.hide();
            }

            // CurCount must not exceed the grid's star count, or this loop indexes past the list.
            for (int i = 0; i < CurCount; i++)
            {
                Stars[i].show();
            }

            _curIndex = CurCount;
        }
    }
}
