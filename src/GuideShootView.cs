using Controller;
using UnityEngine;

/// <summary>
/// The tutorial's shooter. Taps throw while the tutorial plays; the first throw closes the tap
/// hint. The tutorial's view counts the goals itself.
/// </summary>
public class GuideShootView : BaseShootController
{
    public bool isPlaying = true;
    public bool CloseGuideAnimation;

    public void InitViews()
    {
        InitView();
    }

    private void Update()
    {
        if (isPlaying && MonoSingleton<GameController>.Instance.IsPlaying && Input.GetMouseButtonDown(0))
        {
            ThrowBall();
            if (!CloseGuideAnimation)
            {
                CloseGuideAnimation = true;
                NotificationController.Instance.SendNotification(NotificationConst.SHOW_GUIDE_HAND);
            }
        }
    }

    protected override void WithGoal(Notification notific)
    {
    }
}
