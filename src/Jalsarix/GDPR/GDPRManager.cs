using System;
using BSKCore;
using BSKUtil;
using UnityEngine;
using UnityEngine.UI;

namespace Jalsarix.GDPR
{
    /// <summary>
    /// The privacy consent popup: it shows the privacy page's address, and its two buttons close it
    /// and call back.
    /// </summary>
    public class GDPRManager
    {
        public void Show(string privacyUrl, Action onConfirm, Action onCancel)
        {
            GameObject dialog = WindowUtil.ShowPopUpWindow("GDPRView");
            dialog.transform.Find("TxtPrivacyUrl").GetComponent<Text>().text = privacyUrl;
            BSKEventListener.Get(dialog.transform.Find("BtnConfirm").gameObject).onClick = go => Close(dialog, onConfirm);
            BSKEventListener.Get(dialog.transform.Find("BtnCancel").gameObject).onClick = go => Close(dialog, onCancel);
        }

        private void Close(GameObject dialog, Action callback)
        {
            WindowUtil.CloseWindow(dialog);
            callback();
        }
    }
}
