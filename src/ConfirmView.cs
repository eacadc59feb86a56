/*
 * Shows a confirm popup for the team stored in TeamManager, displaying its logo. Close dismisses
 * only this window. Yes closes every window, logs the chosen team name and opens StartView.
 */
using System.Collections.Generic;
using BSKData;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmView : MonoBehaviour
{
    Dictionary<string, GameObject> allObjects;

    void Awake()
    {
        allObjects = GameUIUtils.CollectAllGameObjects (gameObject);
    }

    // Use this for initialization
    void Start()
    {
        GameObject _YesGo = allObjects ["BtnYes"];
        BSKCore.BSKEventListener.Get (_YesGo).onClick = this.OnClickYes;

        GameObject _CloseGo = allObjects ["BtnClose"];
        BSKCore.BSKEventListener.Get (_CloseGo).onClick = this.OnClickClose;
    
        Image _ImgChoosen = allObjects ["TeamLogo"].GetComponent<Image> ();
        _ImgChoosen.sprite = Singleton<TeamManager>.Instance.CurrentTeamSprite;
    }

    private void OnClickClose(GameObject go)
    {
        BSKUtil.WindowUtil.CloseWindow (gameObject);
    }

    private void OnClickYes(GameObject obj)
    {
        // All windows, including the team picker beneath this popup, are closed before StartView
        // opens.
        BSKUtil.WindowUtil.CloseAllWindow ();
        Singleton<BSKEventLogger>.Instance.LogEvent(EventConst.CHOOSEN_TEAM, "action", "TeamName : " + Singleton<TeamManager>.Instance.CurrentTeamName);
        BSKUtil.WindowUtil.ShowNormalWindow ("StartView");
    }

    // Update is called once per frame
    void Update()
    {
    }
}
