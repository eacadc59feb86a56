/*
 * Sends the ESCAPE notification with this game object when Escape or Home is pressed.
 */
using UnityEngine;

public class EscapeCtrl : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            Singleton<NotificationController>.Instance.SendNotification(NotificationConst.ESCAPE, gameObject);
        }
    }
}
