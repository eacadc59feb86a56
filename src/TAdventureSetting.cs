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
}
