using UnityEngine;

namespace BSKUtil
{
    public static class RandomUtil
    {
        /// <summary>
        /// A whole number from min up to, but not including, max; min itself when the two are equal.
        /// </summary>
        public static int GetRandomNumber(int min, int max)
        {
            return Random.Range(min, max);
        }
    }
}
