namespace Controller
{
    /// <summary>
    /// The classic mode's shooter: each goal it accepts goes on to the mode's view.
    /// </summary>
    public class SingleShootController : BaseShootController
    {
        protected override void WithGoal(Notification notific)
        {
            NotificationController.Instance.SendNotification((uint)NotifyType.Goal, notific.sender);
        }
    }
}
