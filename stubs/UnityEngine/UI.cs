// Stand-in for Unity's uGUI, events, event systems, scenes and assertions in the headless build: plain
// components that keep their state; a click is delivered by the engine's Clicks.Click.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);

    public class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void RemoveListener(UnityAction a) { listeners.Remove(a); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) Engine.Guard(() => a()); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) { listeners.Add(a); }
        public void RemoveListener(UnityAction<T0> a) { listeners.Remove(a); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 v) { foreach (UnityAction<T0> a in listeners.ToList()) Engine.Guard(() => a(v)); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public GameObject pointerPress { get; set; }
        public int clickCount { get; set; } = 1;
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int id) { return false; }
    }

    /// <summary>How the host's `click` reaches an object: press, release and click as a finger would.</summary>
    public static class Clicks
    {
        public static void Click(GameObject go)
        {
            PointerEventData e = new PointerEventData { pointerPress = go };
            foreach (IPointerEnterHandler h in go.GetComponents<IPointerEnterHandler>()) Engine.Guard(() => h.OnPointerEnter(e));
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) Engine.Guard(() => h.OnPointerDown(e));
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) Engine.Guard(() => h.OnPointerUp(e));
            foreach (IPointerExitHandler h in go.GetComponents<IPointerExitHandler>()) Engine.Guard(() => h.OnPointerExit(e));
            foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
                if (!(h is Behaviour b) || b.enabled) Engine.Guard(() => h.OnPointerClick(e));
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public Material material { get; set; }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            Color c = color; c.a = alpha; color = c;
        }
        public void CrossFadeColor(Color c, float duration, bool ignoreTimeScale, bool useAlpha) { color = c; }
        public virtual void SetNativeSize() { }
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
        protected internal override string ScreenText() { return "\"" + text + "\""; }
    }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public float fillAmount { get; set; } = 1f;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public bool preserveAspect { get; set; }
        protected internal override string ScreenText() { return sprite != null ? "sprite " + sprite.name : null; }
    }
    public class RawImage : MaskableGraphic { public Texture texture { get; set; } }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>Methods wired to the button in its prefab: each calls the nearest script, up from the button, that has it.</summary>
        internal List<string> persistentCalls = new List<string>();
        public void OnPointerClick(PointerEventData e)
        {
            if (!interactable || !isActiveAndEnabled) return;
            onClick.Invoke();
            foreach (string method in persistentCalls.ToList())
                for (Transform t = transform; t != null; t = t.parent)
                {
                    MonoBehaviour target = t.GetComponents<MonoBehaviour>().FirstOrDefault(m => Engine.FindMethod(m.GetType(), method) != null);
                    if (target != null) { Engine.Call(target, Engine.FindMethod(target.GetType(), method)); break; }
                }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : Events.UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool on;
        public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
        public void OnPointerClick(PointerEventData e) { if (interactable) isOn = !isOn; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : Events.UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        float v;
        public float value { get { return v; } set { float c = Mathf.Clamp(value, minValue, maxValue); if (c == v) return; v = c; onValueChanged.Invoke(c); } }
        public float normalizedValue { get { return maxValue == minValue ? 0 : (v - minValue) / (maxValue - minValue); } }
    }

    public class ScrollRect : MonoBehaviour
    {
        RectTransform contentT, viewportT;
        /// <summary>On a placeholder the usual Viewport/Content children stand in.</summary>
        public RectTransform viewport { get { return viewportT ?? (gameObject.isPlaceholder ? transform.Find("Viewport").GetComponent<RectTransform>() : null); } set { viewportT = value; } }
        public RectTransform content { get { return contentT ?? (gameObject.isPlaceholder ? transform.Find("Viewport/Content").GetComponent<RectTransform>() : null); } set { contentT = value; } }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 normalizedPosition { get; set; }
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public void StopMovement() { velocity = Vector2.zero; }
    }

    public class Mask : MonoBehaviour { public bool showMaskGraphic { get; set; } = true; }
    public class Outline : MonoBehaviour { public Color effectColor { get; set; } }
    public class Shadow : MonoBehaviour { public Color effectColor { get; set; } }
    public class LayoutGroup : MonoBehaviour { }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : LayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }
    public class ContentSizeFitter : MonoBehaviour { }
    public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform r) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool IsValid() { return name != null; }
    }

    /// <summary>Scenes have no content here: a load destroys what is not kept and raises sceneLoaded, and the
    /// project's scene managers build what the scene holds.</summary>
    public static class SceneManager
    {
        static Scene active = new Scene { name = "Launch" };
        static string pending;
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string name) { pending = name; }
        public static void LoadScene(string name, LoadSceneMode mode) { pending = name; }
        public static void LoadScene(int index) { pending = index.ToString(); }
        public static AsyncOperation LoadSceneAsync(string name) { pending = name; return new AsyncOperation(); }
        internal static void ResetScenes() { active = new Scene { name = "Launch" }; pending = null; }

        /// <summary>The load happens at the end of the frame that asked for it.</summary>
        internal static void ProcessPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Engine.DestroySceneObjects();
            active = new Scene { name = name };
            Time.LevelLoaded();
            Debug.Log("Scene loaded: " + name);
            if (sceneLoaded != null) Engine.Guard(() => sceneLoaded(active, LoadSceneMode.Single));
        }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool c) { if (!c) throw new Exception("Assertion failed"); }
        public static void IsTrue(bool c, string m) { if (!c) throw new Exception("Assertion failed: " + m); }
        public static void IsNotNull(object o) { if (o == null) throw new Exception("Assertion failed: value is null"); }
        public static void IsNotNull(object o, string m) { if (o == null) throw new Exception("Assertion failed: " + m); }
    }
}
