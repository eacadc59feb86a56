/*
 * Shared singleton of round settings; AdventureViewMoneyUser reads GameDuration as seconds when
 * setting its countdown end.
 */
using UnityEngine;
using UnityEngine.UI;
using Module.Game;

namespace g3_lib.MoneyUser
{
		public class MoneyUserGameConfig:Singleton<MoneyUserGameConfig>
		{
			public int GameLevel;
				public MoneyUserGameConfig ():base()
				{
						
				}

				public bool IsMoneyUser {
						get;
						set;
				}

				public float GameDuration {
						get;
						set;
				}
		}
}
