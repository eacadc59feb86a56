/*
 * Callbacks an ad entry widget raises: click, reward callback, granted GameReward, failure.
 */
using Module.Game;
using UnityEngine;

namespace Widget.Game
{
	public interface IAdEntryDelegate
	{
		void OnClickAdEntry();

		void OnRewardCallback();

		void OnRewarded(GameReward gameReward);

		void OnFail();
	}
}
