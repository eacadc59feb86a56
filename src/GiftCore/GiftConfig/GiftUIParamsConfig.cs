namespace GiftCore.GiftConfig
{
    /// <summary>The UI parameters section, passed on to native as it is.</summary>
    public class GiftUIParamsConfig
    {
    }
}
