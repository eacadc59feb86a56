/*
 * Keeps one star object under this transform and moves it to a fresh random point whenever
 * CreateStar runs. OnEnable registers the handlers before Start runs, so a REFRESH_STAR arriving
 * before Start finds isCreating false and does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a single star instance alive and moves it to a new random spot each time REFRESH_STAR
/// arrives; HIDE hides it and blocks further placement.
/// </summary>
public class StarController : MonoBehaviour {

    public GameObject StarPrefab;
    GameObject star;
    /// <summary>
    /// False until Start sets it. Once HIDE clears it, nothing in this class sets it back.
    /// </summary>
    bool isCreating;

    private void Start()
    {
        isCreating = true;
        // Replaces any prefab assigned in the inspector.
        StarPrefab = Resources.Load("Prefabs/Star") as GameObject;
        CreateStar();
    }
    private void OnEnable()
    {
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.REFRESH_STAR, CreateStar);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.HIDE, StopCreating);
    }

    private void OnDisable()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.REFRESH_STAR, CreateStar);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.HIDE, StopCreating);
    }


    private Vector3 RandomStarPosition()
    {
        // These are the integer overloads of Random.Range, whose upper bound is exclusive, so x
        // falls in -150..149 and y in -460..319.
        Vector3 starPosition = new Vector3(Random.Range(-150, 150), Random.Range(-460, 320), 0);
        return starPosition;
    }

    private void StopCreating(Notification notification)
    {
        isCreating = false;
        if(star!= null)
        {
            star.SetActive(false);
        }
    }

    void CreateStar(Notification notification = null)
    {
        // When an active StarCollision is found on this object or its children, the existing star
        // is hidden first. A call that then returns early because placement is blocked leaves it
        // hidden.
        if (GetComponentInChildren<StarCollision>() && star != null)
        {
            star.SetActive(false);
        }

        if (!isCreating)
        {
            return;
        }
        // The star is instantiated only once, and later calls reuse and move the same object.
        if (star == null)
        {
            star = Instantiate(StarPrefab, RandomStarPosition(), Quaternion.identity);
            star.AddComponent<SelfHide>();
        }
        star.transform.SetParent(gameObject.transform);
        star.transform.localPosition = RandomStarPosition();
        star.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Each call draws a new random point, so the position that remains is this last one.
        star.GetComponent<RectTransform>().localPosition = RandomStarPosition();
        star.SetActive(true);
    }
}
