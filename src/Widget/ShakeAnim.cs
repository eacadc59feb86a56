/*
 * Shakes TargetGameObject every frame around the position it had at Start. It moves up to 1.5% of
 * its sprite size on each axis and turns up to 3.6 degrees about z.
 */
using UnityEngine;

namespace Widget
{
    [RequireComponent(typeof(UISprite))]
    public class ShakeAnim : MonoBehaviour
    {
        public Transform TargetGameObject;

        private const float MaxRotateOffset = 3.6f;

        private float MaxXOffset;
        private float MaxYOffset;

        private float OrignalX;
        private float OrginalY;

        private void Start()
        {
            var sprite = TargetGameObject.GetComponent<UISprite>();
            int width = sprite.width;
            int height = sprite.height;

            OrignalX = TargetGameObject.localPosition.x;
            OrginalY = TargetGameObject.localPosition.y;

            // A 200 by 100 sprite gives maximum offsets of 3 and 1.5 units.
            MaxXOffset = width * 0.015f;
            MaxYOffset = height * 0.015f;
        }

        private void Update()
        {
            var xOffset = Random.Range(-1f, 1f);
            var yOffset = Random.Range(-1f, 1f);
            var rotateOffset = Random.Range(-1f, 1f);
            // z is set to 0, and any other position or rotation change on the target is
            // overwritten every frame.
            TargetGameObject.localPosition =
                new Vector3(OrignalX + xOffset * MaxXOffset, OrginalY + yOffset * MaxYOffset);
            TargetGameObject.localEulerAngles = new Vector3(0, 0, rotateOffset * MaxRotateOffset);
        }
    }
}
