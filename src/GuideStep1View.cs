/*
 * Holds a guide button reference; Start and Update do nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GuideStep1View : MonoBehaviour
{
    public Button guideBtn;

    void Start()
    {
    }

    void Update()
    {
    }
}
