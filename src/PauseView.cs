using BSKUtil;
using UnityEngine;

/// <summary>
/// The popup of a paused round: resume goes back to play; home destroys what the pause marked
/// with SelfDestory and loads the menu scene.
/// </summary>
public class PauseView : MonoBehaviour
{
    public void OnClickResume()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        WindowUtil.CloseWindow(gameObject);
        MonoSingleton<GameController>.Instance.ChangeStateToPlay();
    }

    public void OnClickHome()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        foreach (SelfDestory marked in FindObjectsOfType<SelfDestory>())
        {
            Destroy(marked.gameObject);
        }
        BSKSceneManager.LoadMenuScene();
    }
}
