/*
 * Flips this object's UISprite between Sprite_0 and Sprite_1 every interval seconds, starting from
 * Sprite_0 in Start.
 */
using UnityEngine;

namespace Widget
{
    
    public class GuideFinger : MonoBehaviour
    {
        public float interval = 0.8f;

        private float time = 0;
        public string Sprite_0 = "hand1@3x";
        public string Sprite_1 = "hand2@3x";

        private UISprite _sprite;

        private void Start()
        {
            _sprite = this.GetComponent<UISprite>();
            _sprite.spriteName = Sprite_0;
        }

        private void Update()
        {
            time += Time.deltaTime;
            if (time >= interval)
            {
                // Any name other than Sprite_0 switches back to Sprite_0.
                if (_sprite.spriteName.Equals(Sprite_0))
                {
                    _sprite.spriteName = Sprite_1;
                }
                else
                {
                    _sprite.spriteName =Sprite_0;
                }

                // Subtracting instead of zeroing keeps the overshoot so the rhythm does not drift;
                // one long frame still flips only once.
                time -= interval;
            }
        }
    }
}
