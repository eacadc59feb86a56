/*
 * Holds a coin count label and destroys its own object at once when onTweenerFinish is called.
 */
using UnityEngine;

namespace Widget
{

    public class HitCoins : MonoBehaviour
    {

        public UILabel coinsCount;
        public void onTweenerFinish()
        {
            NGUITools.DestroyImmediate(gameObject);
        }
    }
}
