using System;
using System.Globalization;

/// <summary>
/// Time stamps, days, and the count-down texts of the gift app.
/// </summary>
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

    /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
    public static long GetTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    /// <summary>Seconds as "hh:mm:ss"; a time already past shows as "00:00:00".</summary>
    public static string GetTimeFormat(float seconds)
    {
        TimeSpan span = TimeSpan.FromSeconds(Math.Max(0, (int)seconds));
        return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
    }

    /// <summary>A time span as seconds with two decimals, such as "9.95".</summary>
    public static string Parse2FloatSecond(TimeSpan span)
    {
        return span.TotalSeconds.ToString("F2", CultureInfo.InvariantCulture);
    }
}
