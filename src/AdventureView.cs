/*
 * Challenge-list dialog. Start initialises the adventure manager, adds one item view for each
 * level and scrolls the list to the top. One frame later it reopens the challenge dialog when the
 * manager asks for the fail dialog. While the dialog is enabled, an ESCAPE notification closes it,
 * but only if it is the sender's last child. Closing also clears the manager's current level.
 */
using BSKEvent;
using BSKUtil;
using Controller;
using Framework;
using System.Collections;
using BSKData;
using PRIROLIO.Scripts.Ad;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 冒险列表界面，位于主界面的弹出界面
/// </summary>
public class AdventureView : BaseDialog
{
    public ScrollRect _ScrollRect;
    public GameObject _Grid;
    public GameObject _ItemPrefab;

    #region 界面元素绑定
    public Animator animator;
    #endregion

    #region Unity生命周期
    void Start()
    {
        Singleton<AdventureManager>.Instance.Init();
        AdventureLevel[] allLevel = Singleton<AdventureManager>.Instance.AllAdventureLevel();
        for (int i = 0; i < allLevel.Length; i++)
        {
            GameObject go = GameUIUtils.AddViewByPrefab(_ItemPrefab, _Grid);
            AdventureItemView view = go.GetComponent<AdventureItemView>();
            view.LoadView(allLevel[i]);
        }
        // A vertical normalized position of 1 is the top of the list.
        _ScrollRect.verticalNormalizedPosition = 1f;
        StartCoroutine(CheckFailedLevel());
    }

    void OnEnable()
    {
        // The ESCAPE listener is added here and removed in OnDisable, so a hidden dialog does not
        // react.
        NotificationController.Instance.AddNotificationListener(NotificationConst.ESCAPE, Escape);
    }

    void OnDisable()
    {
        NotificationController.Instance.RemoveEventListener(NotificationConst.ESCAPE, Escape);
    }

    #endregion

    #region UI按钮点击响应
    public void OnClickReturn()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        // Only starts the "out" animation; the window itself is closed by Close.
        animator.SetTrigger("out");
    }
    #endregion

    #region OnClose
    public void Close()
    {
        WindowUtil.CloseWindow(this.gameObject);
        // The level is cleared after the window closes, so the next visit starts with no level
        // selected.
        Singleton<AdventureManager>.Instance.CurrentLevel = null;
    }
    #endregion

    #region ESCEvent
    private void Escape(Notification notific)
    {
        // Compares names with the sender's last child, which is the most recently added window.
        // The childCount check avoids GetChild(-1) when the sender has no children.
        if (notific.sender.gameObject.transform.childCount >= 1 && notific.sender.gameObject.transform.GetChild(notific.sender.gameObject.transform.childCount - 1).name == gameObject.name)
        {
            Close();
        }
    }
    #endregion
    IEnumerator CheckFailedLevel()
    {
        // Waits one frame before checking, so the item views created in Start already exist.
        yield return null;
        if (Singleton<AdventureManager>.Instance.NeedShowFailDialog)
        {
            Singleton<AdventureManager>.Instance.ShowAdventureDialog(Singleton<AdventureManager>.Instance.CurrentLevel);
        }
    }
}
