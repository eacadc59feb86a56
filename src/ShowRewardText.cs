using UnityEngine;

/// <summary>
/// The amount written on a gift grab reward card; the card's maker sets it after making the card,
/// and the label shows it from the card's start.
/// </summary>
public class ShowRewardText : MonoBehaviour
{
    public UILabel rewardLabel;
    public string reward;
    public string reward_type;

    void Start()
    {
        rewardLabel.text = reward;
    }
}
