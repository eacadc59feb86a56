using System.Collections.Generic;

namespace Module.Game
{
    /// <summary>
    /// The prizes of the cash spin's wheel, in the wheel's order.
    /// </summary>
    public class BigRewardConfig
    {
        public List<string> reward_list;
    }
}
