using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The count before a round: each time it is shown, its label counts from Count down to 1, one
/// second a number, then CountFinish runs.
/// </summary>
public class CountDownLabel : MonoBehaviour
{
    public UILabel Label;
    public int Count = 3;

    public Action CountFinish;

    void OnEnable()
    {
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        for (int i = Count; i > 0; i--)
        {
            Label.text = i.ToString();
            yield return new WaitForSeconds(1f);
        }
        if (CountFinish != null)
        {
            CountFinish();
        }
    }
}
