namespace Module.User
{
    /// <summary>
    /// The AI's settings in the remote config.
    /// </summary>
    public class AISettings
    {
    }
}
