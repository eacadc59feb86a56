/// <summary>
/// The adventure round's time-out popup: AdventureBgView hears the same continue (12) and time-out
/// (8) messages as ClassicView, so it is the classic one under its own name.
/// </summary>
public class AdventureTimeOutView : ClassicTimeOutView
{
}
