/*
 * Holds remote configuration as settable properties, grouping store product lists with AI,
 * mode-unlock and user-flag settings; products describes one store item.
 */
using Module.User;

namespace PRIROLIO.Scripts.Platfrom.Data
{
	public class BSKRemoteConfig
	{
		public products[] mProducts { get; set; }

		public products[] mNoAdProducts { get; set; }

		public AISettings AISetting { get; set; }

		public UnlockCondition[] ModeUnlocks { get; set; }

		public bool IsLadyUser { get; set; }

		public class products
		{
			public string price { get; set; }

			public string product_id { get; set; }

			public string product_type { get; set; }

			public int reward_diamonds { get; set; }

			public string title { get; set; }
		}
	}
}
