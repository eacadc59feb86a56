using UnityEngine;

/// <summary>
/// Lifts its canvas above the home screen's overlay while the overlay is up, and puts it back.
/// </summary>
[RequireComponent(typeof(Canvas))]
public class SortingOrderCtrl : MonoBehaviour
{
    private const int OVERLAY_ORDER = 100;

    private int normalOrder;
    private bool normalOverride;

    public void EnterOverlay()
    {
        Canvas canvas = GetComponent<Canvas>();
        normalOrder = canvas.sortingOrder;
        normalOverride = canvas.overrideSorting;
        canvas.overrideSorting = true;
        canvas.sortingOrder = OVERLAY_ORDER;
    }

    public void CancelOverlay()
    {
        Canvas canvas = GetComponent<Canvas>();
        canvas.overrideSorting = normalOverride;
        canvas.sortingOrder = normalOrder;
    }
}
