/*
 * Moves a shadow image under the ball's horizontal position every frame and shrinks it as the ball
 * rises above it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class BallShadow : MonoBehaviour
{
    private Image shadowImg;
    public Transform ball;
    public float minScale;

    // Use this for initialization
    void Start()
    {
        shadowImg = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        //阴影跟随球的水平位置，并按球的高度缩放
        Vector3 shadowPos = shadowImg.transform.position;
        Vector3 ballPos = ball.transform.position;

        shadowPos.x = ballPos.x;
        shadowImg.transform.position = shadowPos;
        // Scale is 2.5 divided by the height gap raised to 0.55, kept between minScale and 1. A
        // gap of 10 gives about 0.70, a gap of 20 about 0.48, and a gap of 1 is capped at 1.
        float tmpScale = Mathf.Min(1,Mathf.Max(minScale, (2.5f / Mathf.Pow((ballPos.y - shadowPos.y), 0.55f))));
        shadowImg.transform.localScale = Vector3.one * tmpScale;
    }
}
