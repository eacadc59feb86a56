// Stand-in for the Best HTTP library's string extensions (BestHTTP.Extensions): a number read from
// text.
namespace BestHTTP.Extensions
{
    public static class Extensions
    {
        /// <summary>The text as a whole number, or the default when it is none.</summary>
        public static int ToInt32(this string str, int defaultValue = 0)
        {
            int value;
            return int.TryParse(str, out value) ? value : defaultValue;
        }
    }
}
