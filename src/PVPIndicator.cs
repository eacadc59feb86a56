/*
 * Hides this object at start unless the current pattern is BSKGameModel.PvP.
 */
using UnityEngine;
using BSKData;
using UnityEngine.SceneManagement;

public class PVPIndicator : MonoBehaviour
{

    void Start()
    {
        if (Singleton<UserDataManager>.Instance.CurrentPattern != BSKGameModel.PvP)
        {
            gameObject.SetActive(false);
        }
    }
}
