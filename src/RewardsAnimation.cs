/*
 * Spins this object to 270 degrees on Y in 0.45 s, shows the reward number and icon while it is
 * edge-on, then spins back to zero in 0.15 s.
 */
using DG.Tweening;
using UnityEngine;

public class RewardsAnimation : MonoBehaviour
{

    public GameObject rewardNum;
    public GameObject icon;
    private Vector3 rotate=new Vector3(0,270,0);
    void Start()
    {
        var sequence = DOTween.Sequence();
        sequence.Append(transform.DORotate(rotate, 0.45f)).AppendCallback(() =>
        {
            rewardNum.SetActive(true);
            icon.SetActive(true);
        }).Append(transform.DORotate(Vector3.zero, 0.15f));

    }
}
