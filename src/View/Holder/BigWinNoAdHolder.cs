using UnityEngine;
using Widget;
using System;
namespace View.Holder
{
    /// <summary>
    /// In Start shows the reward as "x N" (50 gives "x 50") with its source text, and makes
    /// CoolButton run doWhenClosed; all three must be set before Start.
    /// </summary>
    public class BigWinNoAdHolder : MonoBehaviour
    {
        [HideInInspector]
        public int reward;
        [HideInInspector]
        public string rewardFrom;

        public UILabel rewardLabel;
        public UILabel fromLabel;

        public Action doWhenClosed;
        public GameButton CoolButton;

        void Start()
        {
            rewardLabel.text = "x " + reward;
            fromLabel.text = rewardFrom;

            CoolButton.doWhenButtonClick = doWhenClosed;
        }
    }
}
