namespace UIFrameWork.Model
{
    /// <summary>
    /// What a window is shown with; each window reads its own subclass.
    /// </summary>
    public class BaseWindowContextData
    {
    }
}
