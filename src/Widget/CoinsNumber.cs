/*
 * Sets the sprite name from reward in Start, so reward must be assigned before the first frame.
 */
using UnityEngine;

namespace Widget
{
    public class CoinsNumber : MonoBehaviour
    {
        public UISprite Number;
        [HideInInspector]public int reward;

        // Use this for initialization
        private void Start()
        {
            Number.spriteName = GiftUtils.ResUtils.getCoinsSpriteByCount(reward);
        }
    }
}
