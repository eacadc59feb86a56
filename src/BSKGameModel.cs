/// <summary>
/// The basketball game's modes; UserDataManager.CurrentPattern holds the one being played.
/// </summary>
public enum BSKGameModel
{
    Guide,
    Classic,
    PvP,
    Challenge,
    Adventure
}
