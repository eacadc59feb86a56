using System;

namespace View.Button
{
    /// <summary>
    /// A button of a reward window; OnButtonClick runs when it is clicked.
    /// </summary>
    public class LoadingButton : UIButton
    {
        public Action OnButtonClick;

        protected override void OnClick()
        {
            base.OnClick();
            if (OnButtonClick != null)
            {
                OnButtonClick();
            }
        }
    }
}
