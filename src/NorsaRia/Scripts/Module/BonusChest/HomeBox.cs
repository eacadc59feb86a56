namespace NorsaRia.Scripts.Module.BonusChest
{
    /// <summary>
    /// The bonus chests of the home screen.
    /// </summary>
    public class HomeBox
    {
        public enum BoxType
        {
            Golden,
            Silver,
            Negative
        }
    }
}
