using System.Collections.Generic;

namespace Module
{
    /// <summary>The game center: the calendar of days, from the current day on.</summary>
    public class GameCenterData
    {
        public List<DayInfo> game_calendar;
    }
}
