/// <summary>
/// 闯关*设置模型类
/// </summary>
public class TAdventureSetting
{
   /// <summary>
   /// One adventure level; TargetValue and TimeLimit are doubles as stored in the data rows.
   /// </summary>
   public int ID;
   public double TargetValue;
   public double TimeLimit;
   public int Type;
   public string Name;
   public string Desc;
   public string ActiveColor;
   public string IdleColor;

   /// <summary>
   /// The timed kinds of level, whose Desc shows TimeLimit too; values are Type numbers.
   /// </summary>
   public enum AdventureType
   {
      ADVENTURE_TYPE_TIME = 3,
      ADVENTURE_TYPE_STAR_GIANT_SPRINT = 7,
      ADVENTURE_TYPE_TIME_GIANT = 8
   }
}
