/*
 * On and Off show or hide only the on-sprite object and leave the off-sprite object as it is.
 */
using UnityEngine;

namespace Widget
{
    public class Heart : MonoBehaviour
    {
        [SerializeField] private GameObject _onSprite;
        [SerializeField] private GameObject _offSprite;

        public void On()
        {
            _onSprite.SetActive(true);
        }

        public void Off()
        {
            _onSprite.SetActive(false);
        }
    }
}
