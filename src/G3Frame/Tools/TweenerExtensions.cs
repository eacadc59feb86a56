namespace G3Frame.Tools
{
    public static class TweenerExtensions
    {
        /// <summary>Plays an NGUI tween again from its beginning.</summary>
        public static void DORestart(this UITweener tweener)
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }
    }
}
