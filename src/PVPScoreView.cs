using BSKData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The PvP round's end: who won, the player's and the AI's scores, and the best PvP score; home
/// and replay as the classic score view's.
/// </summary>
public class PVPScoreView : ClassicScoreView
{
    [SerializeField] private Text _ResultText;
    [SerializeField] private Text _AIScoreText;

    /// <summary>
    /// The round's record, handed on by PvPView as it opens this view.
    /// </summary>
    public PvPGameRecord Record { get; set; }

    protected override void Start()
    {
        _ResultText.text = Record.Result.ToString().ToUpper();
        _ScoreText.text = Record.PlayScore.ToString();
        _AIScoreText.text = Record.AIScore.ToString();
        _BestScoreText.text = Singleton<GameRecordManager>.Instance.TopPvPGameRecord().PlayScore.ToString();
    }
}
