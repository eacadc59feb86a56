using UnityEngine;

namespace View.Button
{
    /// <summary>
    /// The reward of a reward window: its icon and its amount.
    /// </summary>
    public class RewardBar : MonoBehaviour
    {
        public UISprite RewardIcon;
        public UILabel RewardLabel;

        private int _reward;

        public int reward
        {
            get { return _reward; }
            set
            {
                _reward = value;
                RewardLabel.text = "x " + value;
            }
        }
    }
}
