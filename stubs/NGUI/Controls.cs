// Stands in for NGUI in the headless build: UIButton, UIEventListener, UIToggle, UIProgressBar, UIScrollView.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Runs its onClick delegates when the engine sends OnClick to its GameObject.</summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private bool mIsEnabled = true;

    /// <summary>A disabled button ignores clicks.</summary>
    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; }
    }

    protected virtual void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

/// <summary>Per-object event delegates, fed by the messages the engine sends.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    /// <summary>The listener of the object, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    private void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    private void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }
}

/// <summary>
/// An on/off switch; a click flips it, and setting a different value runs onChange. One that
/// startsActive turns on at its start. The switches of a group (above 0) are tabs: turning one on
/// turns the others off, and a click leaves the one that is on as it is.
/// </summary>
public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public int group;
    public bool startsActive;

    private bool mValue;

    private void Start()
    {
        if (startsActive) value = true;
    }

    private void OnClick()
    {
        if (enabled && !(group != 0 && mValue)) value = !value;
    }

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            if (value && group != 0)
                foreach (UIToggle other in FindObjectsOfType<UIToggle>())
                    if (other != this && other.group == group) other.value = false;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    private float mValue = 1f;

    /// <summary>Fill from 0 to 1.</summary>
    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

/// <summary>A scrolled list: Scroll moves the content, and the panel's clip window follows it.</summary>
public class UIScrollView : MonoBehaviour
{
    /// <summary>Units moved per unit of scroll.</summary>
    private const float ScrollStep = 50f;

    public void Scroll(float delta)
    {
        float dy = delta * ScrollStep;
        Transform t = transform;
        Vector3 p = t.localPosition;
        t.localPosition = new Vector3(p.x, p.y + dy, p.z);
        UIPanel[] panels = GetComponents<UIPanel>();
        if (panels.Length > 0)
        {
            Vector2 offset = panels[0].clipOffset;
            panels[0].clipOffset = new Vector2(offset.x, offset.y - dy);
        }
    }
}
