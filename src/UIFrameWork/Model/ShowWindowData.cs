namespace UIFrameWork.Model
{
    /// <summary>
    /// What UICenterMasterManager.ShowWindow hands to the window.
    /// </summary>
    public class ShowWindowData
    {
        public BaseWindowContextData contextData;
    }
}
