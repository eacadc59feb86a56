using BSKUtil;
using PRIROLIO.Scripts.Ad;
using UnityEngine;

/// <summary>
/// The popup a round's time-out opens while its one continue is left: a rewarded ad puts the game
/// back in play and sends the continue message; skipping, or an ad that fails, sends the time-out
/// again, which the view, its continue used, answers with its score view.
/// </summary>
public class ClassicTimeOutView : MonoBehaviour
{
    public void OnClickContinue()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        Singleton<RewardAdsManager>.Instance.ShowAd(gameObject.name, AdCallBack);
    }

    public void OnClickSkip()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        EndRound();
    }

    private void AdCallBack(AdResult adResult, string name)
    {
        if (adResult != AdResult.AD_SUCCESS)
        {
            EndRound();
            return;
        }
        WindowUtil.CloseWindow(gameObject);
        MonoSingleton<GameController>.Instance.ChangeStateToPlay();
        Singleton<NotificationController>.Instance.SendNotification((uint)NotifyType.ContinueToPlay);
    }

    private void EndRound()
    {
        WindowUtil.CloseWindow(gameObject);
        Singleton<NotificationController>.Instance.SendNotification((uint)NotifyType.TimeOut);
    }
}
