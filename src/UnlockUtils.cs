using BSKData;
using Module.User;

/// <summary>
/// The modes' unlock conditions from the remote config, checked against the player's records.
/// </summary>
public static class UnlockUtils
{
    private const string PVP_MODE = "PvP";

    /// <summary>
    /// The PvP mode's condition, or null when the remote config sets none and PvP is open.
    /// </summary>
    public static UnlockCondition PvPModeUnlockCondiction()
    {
        if (UserDataManager.Instance.UserConfig == null || UserDataManager.Instance.UserConfig.ModeUnlocks == null)
        {
            return null;
        }
        foreach (UnlockCondition condition in UserDataManager.Instance.UserConfig.ModeUnlocks)
        {
            if (condition.mode == PVP_MODE)
            {
                return condition;
            }
        }
        return null;
    }

    public static UnlockResult SatisfyCondition(UnlockCondition condition)
    {
        CommonDataManager data = CommonDataManager.Instance;
        int current;
        switch (condition.type)
        {
            case "BestScore":
                current = data.BestScore;
                break;
            case "GoalsNum":
                current = data.GoalsNum;
                break;
            case "MaxCombo":
                current = data.MaxCombo;
                break;
            default:
                current = data.PlaySessions;
                break;
        }
        return new UnlockResult { Unlocked = current >= condition.value, CurrentValue = current, TargetValue = condition.value };
    }
}
