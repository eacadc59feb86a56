using System.Collections;
using BSKData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The short step between the home and a PvP round: it names the AI level the player meets, then
/// loads the main scene, which opens the PvP round.
/// </summary>
public class PVPLoadingView : MonoBehaviour
{
    private const float LOADING_TIME = 1.5f;

    [SerializeField] private Text _AILevelText;

    private IEnumerator Start()
    {
        _AILevelText.text = "AI LEVEL " + Singleton<AILevelRecord>.Instance.CurrentAILevel();
        yield return new WaitForSeconds(LOADING_TIME);
        BSKSceneManager.LoadMainScene();
    }
}
