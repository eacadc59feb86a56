/*
 * Stores the last login date, and CheckTime reports whether that date was yesterday for streak
 * tracking.
 */
using System;

/// <summary>
/// 记录登录数据
/// </summary>
public class LoginTimeModel
{
    public int Year;
    public int Month;
    public int Day;
    public int ContinuousDay=0;//连续登录天数
    /// <summary>
    /// 更新时间
    /// </summary>
    public void UpdateTime() {
        Year = DateTime.Now.Year;
        Month = DateTime.Now.Month;
        // Day holds the day of the year, so 1 February gives 32.
        Day = DateTime.Now.DayOfYear;

    }
    /// <summary>
    /// 登录连续时间检测
    /// </summary>
    /// <returns></returns>
    public bool CheckTime() {
        
        // Comparing yesterday's year and day handles the year turn: 31 December checked on 1
        // January gives true.
        DateTime yesterday = DateTime.Now.AddDays(-1);
        if (yesterday.Year == Year)
        {
            if (yesterday.DayOfYear == Day)
            {
                return true;
            }
        }
        return false; ;

    }
}
