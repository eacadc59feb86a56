using System;

public static class TimeUtils
{
    /// <summary>
    /// Seconds since 1970-01-01 UTC of a local time.
    /// </summary>
    public static long ConvertDateTimeToUTC(DateTime time)
    {
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }

    /// <summary>
    /// Whether two times in seconds since 1970 fall on the same local day.
    /// </summary>
    public static bool isSameDay(long first, long second)
    {
        return DateTimeOffset.FromUnixTimeSeconds(first).LocalDateTime.Date == DateTimeOffset.FromUnixTimeSeconds(second).LocalDateTime.Date;
    }
}
