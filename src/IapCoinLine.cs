/*
 * Holds the two text labels, reward count and price, for one coin row.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapCoinLine : MonoBehaviour
{
    public Text RewardCount;

    public Text Price;
}
