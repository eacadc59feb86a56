using System;
using System.Globalization;

/// <summary>
/// Time stamps and the count-down texts of the gift app.
/// </summary>
public class TimeUtils
{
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
