using BSKData;
using BSKUtil;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The basketball game's two scenes. A scene holds the camera and the window roots; the main scene
/// opens the window of the current pattern, the menu scene opens StartView, or the team list while
/// no team has been chosen.
/// </summary>
public static class BSKSceneManager
{
    public const string MAIN_SCENE = "Main";
    public const string MENU_SCENE = "Menu";

    static BSKSceneManager()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public static void LoadMainScene()
    {
        SceneManager.LoadScene(MAIN_SCENE);
    }

    public static void LoadMenuScene()
    {
        SceneManager.LoadScene(MENU_SCENE);
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != MAIN_SCENE && scene.name != MENU_SCENE)
        {
            return;
        }
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        new GameObject(WindowUtil.NORMAL_ROOT);
        new GameObject(WindowUtil.POPUP_ROOT, typeof(EscapeCtrl));
        new GameObject(WindowUtil.THREE_D_ROOT);
        if (scene.name == MENU_SCENE)
        {
            WindowUtil.ShowNormalWindow(string.IsNullOrEmpty(Singleton<TeamManager>.Instance.CurrentTeamName) ? PrefabConst.CHOOSE_TEAM_VIEW : PrefabConst.START_VIEW);
            return;
        }
        // A round starts in play, whether the menu left the game starting up or a round over.
        MonoSingleton<GameController>.Instance.ChangeStateToPlay();
        switch (Singleton<UserDataManager>.Instance.CurrentPattern)
        {
            case BSKGameModel.Guide:
                WindowUtil.ShowNormalWindow(PrefabConst.GUIDE_VIEW);
                break;
            case BSKGameModel.Classic:
                WindowUtil.ShowNormalWindow(PrefabConst.CLASSIC_VIEW);
                break;
            case BSKGameModel.PvP:
                WindowUtil.ShowNormalWindow(PrefabConst.PVP_VIEW);
                break;
            case BSKGameModel.Challenge:
                WindowUtil.ShowNormalWindow(PrefabConst.CHALLENGE_VIEW);
                break;
            case BSKGameModel.Adventure:
                WindowUtil.ShowNormalWindow(PrefabConst.ADVENTURE_BACKGROUND_VIEW);
                break;
        }
    }
}
