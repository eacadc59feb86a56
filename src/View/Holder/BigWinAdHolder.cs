using UnityEngine;
using View.Button;
namespace View.Holder
{
    /// <summary>
    /// Passes the reward amount and icon set by the opener on to RewardBar in Start, and makes the
    /// loading button's click run DoWhenClosed.
    /// </summary>
    public class BigWinAdHolder : MonoBehaviour
    {
        [HideInInspector] public int reward;
        [HideInInspector] public string rewardIcon;
        
        public RewardBar RewardBar;
        public LoadingButton LoadingButton;
        public System.Action DoWhenClosed;
        
        
        void Start()
        {
            RewardBar.reward = reward;
            RewardBar.RewardIcon.spriteName = rewardIcon;
            // The delegate value is copied here, so setting DoWhenClosed after Start has no effect
            // on the button.
            LoadingButton.OnButtonClick = DoWhenClosed;
        }
    }
}
