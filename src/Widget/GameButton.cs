/*
 * UIButton that also plays the game button sound on each click, then runs doWhenButtonClick if one
 * is assigned.
 */
using System;

namespace Widget
{
    public class GameButton : UIButton
    {
        public Action doWhenButtonClick;
        protected override void OnClick()
        {
            base.OnClick();
            UIFrameWork.AudioController.Instance.SoundPlay("game_btn");
            if (doWhenButtonClick!=null)
            {
                doWhenButtonClick();
            }
            
        }
    }
}
