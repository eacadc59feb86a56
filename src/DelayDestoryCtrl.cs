/*
 * Each instance listens for START_DELAY_DESTROY from Start until it is destroyed. When that
 * notification arrives, it waits delayTime seconds and then destroys its own GameObject. One
 * broadcast therefore triggers the delayed destroy on every live instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayDestoryCtrl : MonoBehaviour
{

	public float delayTime=5f;
    // Use this for initialization
    void Start()
    {
        RegisterListener();
    }

    private void OnDestroy()
    {
        RemoveEventListener();
    }

    private void RegisterListener()
    {

        NotificationController.Instance.AddNotificationListener(NotificationConst.START_DELAY_DESTROY, StartDelayDestroy);
    }

    private void RemoveEventListener()
    {

        NotificationController.Instance.RemoveEventListener(NotificationConst.START_DELAY_DESTROY, StartDelayDestroy);
    }

    public void StartDelayDestroy(Notification notification)
    {

        StartCoroutine(DelayDestroy());

    }

    IEnumerator DelayDestroy()
    {

        // WaitForSeconds uses scaled time, so a time scale of zero holds the destroy back.
        yield return new WaitForSeconds(delayTime);
        Destroy(gameObject);
    }
}
