/*
 * Holds the chest type names as static string fields, each set to text equal to its own field
 * name.
 */
namespace NorsaRia.Scripts.View.HomeBox
{
	public class BonusChestConstant
	{
		public static string silver_chest = "silver_chest";
		public static string gold_chest = "gold_chest";
		public static string negative_chest = "negative_chest";
        public static string negative_video_chest = "negative_video_chest";
	}
}
