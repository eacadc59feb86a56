using BSKData;
using PRIROLIO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The classic round's end: its score and the best score, a best not yet sent to native sent
/// through the bridge, and buttons back to the menu and to another round.
/// </summary>
public class ClassicScoreView : MonoBehaviour
{
    [SerializeField] protected Text _ScoreText;
    [SerializeField] protected Text _BestScoreText;

    private void Awake()
    {
        MonoSingleton<GameController>.Instance.ChangeStateToGameOver();
    }

    protected virtual void Start()
    {
        _ScoreText.text = Singleton<ScoreController>.Instance.CurrentScore.ToString();
        _BestScoreText.text = Singleton<CommonDataManager>.Instance.BestScore.ToString();
        if (Singleton<CommonDataManager>.Instance.NeedSyncLocalScore)
        {
            MonoSingleton<BSKBridge>.Instance.SyncClassicScore(Singleton<CommonDataManager>.Instance.BestScore);
            Singleton<CommonDataManager>.Instance.NeedSyncLocalScore = false;
        }
    }

    public void OnClickHome()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        BSKSceneManager.LoadMenuScene();
    }

    public void OnClickReplay()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        BSKSceneManager.LoadMainScene();
    }
}
