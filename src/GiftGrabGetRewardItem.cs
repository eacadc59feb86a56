/*
 * Holds a reward label reference and has no behaviour.
 */
using UnityEngine;
using DG.Tweening;
using Widget;

public class GiftGrabGetRewardItem : MonoBehaviour
{

    public UILabel reward;
}
