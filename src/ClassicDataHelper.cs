/*
 * Keeps the stored best score in step with play: CheckBestScore copies a higher current score into
 * the common data and flags it for syncing.
 */
using PRIROLIO.Scripts.BigInt;
using PRIROLIOBoard;
using PRIROLIOCore;
using PRIROLIOUtil;
using BSKData;
using NorsaRia.Scripts;
using GiftCore.General;
using Module.User;
using SinglularNotification;
using UnityEngine;

public class ClassicDataHelper 
{

	public void CheckBestScore()
	{
		if (Singleton<ScoreController>.Instance.CurrentScore > Singleton<CommonDataManager>.Instance.BestScore)
		{
			Singleton<CommonDataManager>.Instance.BestScore = Singleton<ScoreController>.Instance.CurrentScore;
			// The sync flag is raised only when the best score actually changed; an equal score
			// leaves both values alone.
			Singleton<CommonDataManager>.Instance.NeedSyncLocalScore = true;
		}
	}

	public void CheckScoreUnlockBall()
	{
	}

	public void CheckComboUnlockBall(int combo)
	{
	}

	public void CheckGoalUnlockBall()
	{
	}
}
