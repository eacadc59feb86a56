/// <summary>
/// Buckets play counts: lifetime counts pass through up to 50, then round down to tens capped at
/// 100, so 67 becomes 60 and 250 becomes 100. Daily counts are capped at 50.
/// </summary>
public class EventCountFilter {
	public EventCountFilter() {
	}

	public static int LifeTimeEventCount(int count) {
		if (count <= 50) {
			return count;
		}else if (count < 60) {
			return 50;
		}else if (count < 70) {
			return 60;
		}else if (count < 80) {
			return 70;
		}else if (count < 90) {
			return 80;
		}else if (count < 100) {
			return 90;
		}

		return 100;
	}

	public static int DailyEventCount(int count) {
		return System.Math.Min(count, 50);
	}
}
