/*
 * Pairs one adventure setting with an optional game record and builds the level's display name and
 * description by filling the setting's format strings. The description takes a time limit only for
 * three timed level types.
 */
using System;

namespace BSKData
{
    public class AdventureLevel
    {
        public AdventureLevel(TAdventureSetting setting)
        {
            AdventureSetting = setting;
        }

        public TAdventureSetting AdventureSetting { get; private set; }

        public AdventureGameRecord GameRecord { get; set; }

        public string LevelName
        {
            get
            {
                // The ID fills placeholder {0} of the Name format string, so a Name with no
                // placeholder is returned unchanged.
                return String.Format(AdventureSetting.Name, AdventureSetting.ID);
            }
        }
        public string LevelDesc
        {
            get
            {
                // Timed types pass two arguments, {0} the target and {1} the limit, each formatted
                // "0" so it shows as a whole number. For example, a target of 1500.4 and a limit
                // of 60 give "1500" and "60".
                if (AdventureSetting.Type == (int) TAdventureSetting.AdventureType.ADVENTURE_TYPE_TIME_GIANT||
                    AdventureSetting.Type == (int) TAdventureSetting.AdventureType.ADVENTURE_TYPE_TIME ||
                    AdventureSetting.Type == (int) TAdventureSetting.AdventureType.ADVENTURE_TYPE_STAR_GIANT_SPRINT)
                {
                    return String.Format(AdventureSetting.Desc, AdventureSetting.TargetValue.ToString("0"), AdventureSetting.TimeLimit.ToString("0"));
                }

                // Every other type supplies only {0}, so its Desc must not use {1} or
                // String.Format throws.
                return String.Format(AdventureSetting.Desc, AdventureSetting.TargetValue.ToString("0"));
            } 
        }
        
    }
}
