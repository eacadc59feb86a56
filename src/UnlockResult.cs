/// <summary>
/// Outcome of an unlock check with current and target progress values. The shared unlock and locked
/// instances leave both values at zero.
/// </summary>
public class UnlockResult {
	public bool Unlocked {
		get;
		set;
	}

	public int CurrentValue {
		get;
		set;
	}

	public int TargetValue {
		get;
		set;
	}

	public static UnlockResult unlock = new UnlockResult { Unlocked = true };
	public static UnlockResult locked = new UnlockResult { Unlocked = false };
}
