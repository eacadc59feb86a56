using BSKUtil;
using UnityEngine;

namespace BSKData
{
    /// <summary>
    /// A skin of the table with its unlock condition and its sprite.
    /// </summary>
    public class BallSkinModel
    {
        public TSkinModel Skin;
        public TUnlockSkinConditionModel Condition;

        public Sprite BallSprite
        {
            get { return ResourceUtils.GetSprite(Skin.JPGName); }
        }
    }
}
