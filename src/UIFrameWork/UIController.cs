using UnityEngine;

namespace UIFrameWork
{
    /// <summary>
    /// The input of the UI root: the back key closes the last navigation window, unless it is not
    /// Cancelable or is locked.
    /// </summary>
    public class UIController : MonoBehaviour
    {
        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }
            UIWindowBase top = UICenterMasterManager.Instance.GetNavigationTopWindow();
            if (top != null && top.Cancelable && !top.IsLock)
            {
                UICenterMasterManager.Instance.CloseWindow(top.ID);
            }
        }
    }
}
