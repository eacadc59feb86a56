/*
 * Record types for one finished game in each mode, serialized as JSON lists by GameRecordManager.
 * The base holds the mode, the player's score and the play time. Each subclass constructor sets
 * GameMode to its own mode. Outcome properties such as isWin, GapPoint and Result are computed
 * from the stored fields on every read.
 */
using System;

namespace BSKData
{
    public class GameRecord
    {
        public GameRecord()
        {
        }

        public BSKGameModel GameMode { get; set; }

        public int PlayScore { get; set; }

        public DateTime PlayTime { get; set; }
    }

    /// <summary>
    /// 冒险模式数据
    /// </summary>
    public class AdventureGameRecord : GameRecord
    {
        /// <summary>
        /// Picks the adventure win rule: 2 needs an exact hit on the target, while any other value
        /// needs the target reached or passed.
        /// </summary>
        public int Type;
        public AdventureGameRecord()
        {
            this.GameMode = BSKGameModel.Adventure;
        }

        public int LevelIndex { get; set; }

        public double AdventurePoint { get; set; }

        public double TargetePoint { get; set; }

        /// <summary>
        /// With a target of 10, a Type 2 game wins only at exactly 10 points, while another type
        /// wins at 10 or 12. A score of zero or below never wins.
        /// </summary>
        public bool isWin
        {
            get
            {
                if (Type == 2)
                {
                    return AdventurePoint > 0 && AdventurePoint - TargetePoint == 0;
                }
                else
                {
                    return AdventurePoint > 0 && AdventurePoint - TargetePoint >= 0;
                }
            }
        }

        /// <summary>
        /// Only Type 2 can quick-lose, by going over the target; a point of 12 against a target of
        /// 10 gives true.
        /// </summary>
        public bool QuickLose
        {
            get
            {
                if (Type == 2)
                {
                    return AdventurePoint > 0 && AdventurePoint - TargetePoint > 0;
                }
                else
                {
                    return false;
                }
            }
        }
    }

    public class ChanllengeGameRecord : GameRecord
    {

        public ChanllengeGameRecord()
        {
            this.GameMode = BSKGameModel.Challenge;
        }

        public int LevelIndex { get; set; }

        public int AIScore { get; set; }

        /// <summary>
        /// Player's margin over the AI, negative when behind; for example, 8 against 11 gives -3.
        /// GameRecordManager ranks challenge records by it.
        /// </summary>
        public int GapPoint
        {
            get
            {
                return this.PlayScore - this.AIScore;
            }
        }
    }

    /// <summary>
    /// 经典模式数据
    /// </summary>
    public class ClassicGameRecord : GameRecord
    {
        public ClassicGameRecord()
        {
            this.GameMode = BSKGameModel.Classic;
        }
    }


    public class PvPGameRecord : GameRecord
    {
        public PvPGameRecord()
        {
            this.GameMode = BSKGameModel.PvP;
        }

        public int AILevel { get; set; }

        public int AIScore { get; set; }

        /// <summary>
        /// Equal scores give a Draw, so AI 5 against player 7 is a Win and 7 against 7 is a Draw.
        /// </summary>
        public GameResult Result
        {
            get
            {
                if (AIScore == PlayScore)
                {
                    return GameResult.Draw;
                }
                else if(AIScore > PlayScore)
                {
                    return GameResult.Lost;
                }
                else
                {
                    return GameResult.Win;
                }
            }
        }
    }
}
