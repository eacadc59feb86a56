// Stand-in for Unity's uGUI, events, event systems, scenes and assertions in the headless build: plain
// components that keep their state; a click is delivered by the engine's Clicks.Click.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    /// <summary>
    /// Events call their listeners through Engine.Guard over a copy of the list. Clicks.Click
    /// drives a GameObject's pointer handlers and its OnPress and OnClick messages in one go.
    /// SceneManager.LoadScene only records a pending name, which ProcessPending later acts on by
    /// destroying scene objects and raising sceneLoaded.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);

    public class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) { listeners.Add(a); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) Engine.Guard(() => a()); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void Invoke(T0 v) { foreach (UnityAction<T0> a in listeners.ToList()) Engine.Guard(() => a(v)); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public GameObject pointerPress { get; set; }
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }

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
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // Unity's CrossFadeAlpha tweens the CanvasRenderer's alpha over the duration and
            // leaves color alone. Here color's alpha is set at once, and duration and
            // ignoreTimeScale are unused.
            Color c = color; c.a = alpha; color = c;
        }
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        protected internal override string ScreenText() { return "\"" + text + "\""; }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public float fillAmount { get; set; } = 1f;
        protected internal override string ScreenText() { return sprite != null ? "sprite " + sprite.name : null; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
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

    public class Slider : Selectable
    {
        public class SliderEvent : Events.UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        float v;
        public float value { get { return v; } set { float c = Mathf.Clamp(value, minValue, maxValue); if (c == v) return; v = c; onValueChanged.Invoke(c); } }
    }

    public class ScrollRect : MonoBehaviour
    {
        RectTransform contentT, viewportT;
        /// <summary>On a placeholder the usual Viewport/Content children stand in.</summary>
        public RectTransform viewport { get { return viewportT ?? (gameObject.isPlaceholder ? transform.Find("Viewport").GetComponent<RectTransform>() : null); } set { viewportT = value; } }
        public RectTransform content { get { return contentT ?? (gameObject.isPlaceholder ? transform.Find("Viewport/Content").GetComponent<RectTransform>() : null); } set { contentT = value; } }
        public float verticalNormalizedPosition { get; set; } = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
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
    // The namespace that src's using lines name; nothing in it is called.
    public static class Assert { }
}
