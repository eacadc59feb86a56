// Stands in for NGUI in the headless build: UIGrid and UITable, which lay their active children out in order.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A row of equal cells: child i (counting active children) goes to x = i * cellWidth.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    /// <summary>Set to lay the children out on the next Update.</summary>
    public bool repositionNow;

    /// <summary>The active children, in hierarchy order.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf) list.Add(child);
        }
        return list;
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
            list[i].localPosition = new Vector3(i * cellWidth, 0f, list[i].localPosition.z);
    }

    private void Start() { Reposition(); }

    private void Update()
    {
        if (repositionNow) Reposition();
    }
}

/// <summary>A column of children of their own heights: each active child goes below the one before it.</summary>
public class UITable : MonoBehaviour
{
    /// <summary>A child's height is its widget's height, or this when it has none.</summary>
    private const float DefaultHeight = 100f;

    public void Reposition()
    {
        Transform t = transform;
        float y = 0f;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(0f, y, child.localPosition.z);
            UIWidget[] widgets = child.GetComponents<UIWidget>();
            y -= widgets.Length > 0 ? widgets[0].height : DefaultHeight;
        }
    }

    private void Start() { Reposition(); }
}
