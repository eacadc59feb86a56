using UIFrameWork.Model;
using View.Window;

namespace View.Data
{
    /// <summary>
    /// Opens the guide at one step.
    /// </summary>
    public class DataGuideStep : BaseWindowContextData
    {
        public UIGuideWindow.GuideStep GuideStep;
    }
}
