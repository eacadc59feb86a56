/*
 * Scales a target up on pointer enter and back on pointer exit. Each tween is created on its first
 * event, is never auto-killed and is restarted each time. Each handler pauses the other tween
 * first, so the two never drive the scale at the same time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonTouchEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Transform Target;
    [SerializeField] private Vector3 EnterScale;
    [SerializeField] private Vector3 ExitScale;
    [SerializeField] private float AnimationTime;

    private Tween enterAnimtion;
    private Tween exitAnimtion;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(exitAnimtion != null)
        {
            exitAnimtion.Pause();
        }

        if(enterAnimtion == null)
        {
            // The end scale and duration are read from the fields once, when the tween is created.
            enterAnimtion = Target.DOScale(EnterScale, AnimationTime).SetAutoKill(false).Pause();
        }
        enterAnimtion.Restart(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if(enterAnimtion != null)
        {
            enterAnimtion.Pause();
        }

        if(exitAnimtion == null)
        {
            exitAnimtion = Target.DOScale(ExitScale, AnimationTime).SetAutoKill(false).Pause();
        }
        exitAnimtion.Restart(true);
    }
}
